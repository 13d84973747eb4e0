/*
 * Edits one mouse profile held as bytes: four sensitivity slots with separate or linked X and Y
 * values, the slot count, a polling-rate choice and a lift-off level. The constructor copies the
 * bytes into a working copy and an applied copy and decodes them into controls; handlers write
 * back into the working copy at 256 * MainPage.Define.NowProfile. Apply sends bytes changed since
 * the last apply, OK also stores them in EEPROM.EEPROMAddress.ProfileData, and Cancel resends the
 * stored values. The windowisactive flag stops handlers writing while code fills controls, and
 * whichever of D1 to D4 has ZIndex 1 is the slot being edited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interop;
using System.Media;
using Microsoft.Win32;

namespace PritaTix.WindowControl.VENTUSZ
{
    /// <summary>
    /// LevelSetting.xaml 的互動邏輯
    /// </summary>
    public partial class LevelSetting : Window
    {
        #region 路徑設定 1280×720
        /// <summary>
        /// Runs MainPage.Functions.PathUIString over every child of MainG. The constructor calls it
        /// right after InitializeComponent, once the named controls exist.
        /// </summary>
        private void PathUIString()
        {
            MainPage.Functions.PathUIString(MainG.Children);
        }
        #endregion
        #region 設定變數
        /// <summary>
        /// Working copy of the profile bytes that every UI handler edits. Each profile takes 256
        /// bytes starting at 256 * MainPage.Define.NowProfile, so the array must hold at least 256
        /// * (NowProfile + 1) bytes for the 256-byte loops in Apply, OK and Cancel.
        /// </summary>
        private byte[] BProfileData;
        /// <summary>
        /// Copy of the bytes as last loaded or sent with Apply. Apply sends only bytes where
        /// BProfileData differs from it, and Cancel and OK also compare against it to catch bytes
        /// that were already sent.
        /// </summary>
        private byte[] BProfileRawData;
        // 視窗移動
        private Point WindowMouseXY = new Point(0, 0);
        // Label的顏色
        private SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        #endregion
        #region 初始化
        /// <summary>
        /// Order matters: InitializeComponent creates the named controls, PathUIString then adjusts
        /// them, and only then can initData decode the bytes into them. Window.IsActive is still
        /// false at this point, so the polling and lift-off handlers ignore the values that
        /// initData assigns.
        /// </summary>
        public LevelSetting(byte[] Data)
        {
            InitializeComponent();
            PathUIString();
            initData(Data);
        }
        #endregion
        /// <summary>
        /// Decodes byte 6 of the profile. Its low nibble picks which of D1 to D4 is raised as the
        /// active slot, and its high nibble (1 to 4) picks the DLEVELS entry. Example: 0x21 gives
        /// "00100001", so the low nibble 1 raises D2 and the high nibble 2 selects index 1.
        /// </summary>
        private void SwitchDPI()
        {
            // Convert.ToString(b, 2) drops leading zeros (0x05 gives "101"), so the loop below
            // left-pads the string to exactly eight characters before fixed positions are sliced
            // out.
            string f = Convert.ToString(BProfileData[6 + 256 * MainPage.Define.NowProfile], 2); //轉換為二進制
            string D1I;
            if (f.Length < 8)
            {
                int h = 0;
                while (f.Length < 8)
                {
                    f = "0" + f; //轉換為8位元長度的二進制羅值
                    h++;
                }
            }
            // Characters 4 to 7 are the low four bits. Only values 0 to 3 match a case below; any
            // other value leaves every ZIndex as it was, but that value is still passed to
            // UpdateDPIUIValue.
            D1I = f.Substring(4, 4);
            switch (Convert.ToInt32(D1I, 2))
            {
                case 0:
                    D1.SetValue(Panel.ZIndexProperty, 1);
                    D2.SetValue(Panel.ZIndexProperty, 0);
                    D3.SetValue(Panel.ZIndexProperty, 0);
                    D4.SetValue(Panel.ZIndexProperty, 0);
                    break;
                case 1:
                    D1.SetValue(Panel.ZIndexProperty, 0);
                    D2.SetValue(Panel.ZIndexProperty, 1);
                    D3.SetValue(Panel.ZIndexProperty, 0);
                    D4.SetValue(Panel.ZIndexProperty, 0);
                    break;
                case 2:
                    D1.SetValue(Panel.ZIndexProperty, 0);
                    D2.SetValue(Panel.ZIndexProperty, 0);
                    D3.SetValue(Panel.ZIndexProperty, 1);
                    D4.SetValue(Panel.ZIndexProperty, 0);
                    break;
                case 3:
                    D1.SetValue(Panel.ZIndexProperty, 0);
                    D2.SetValue(Panel.ZIndexProperty, 0);
                    D3.SetValue(Panel.ZIndexProperty, 0);
                    D4.SetValue(Panel.ZIndexProperty, 1);
                    break;
                default:
                    break;
            }
            // A high nibble of 1 to 4 maps to DLEVELS index 0 to 3. A value of 0, or anything
            // above 4, leaves the selection unchanged. Setting SelectedIndex to a different value
            // raises SelectionChanged.
            switch (Convert.ToInt32(f.Substring(0, 4), 2))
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
                default:

                    break;
            }
            // Passes the whole low nibble, so UpdateDPIUIValue loads the sliders for the same slot
            // whose grid was just raised.
            UpdateDPIUIValue(Convert.ToByte(D1I, 2));
        }
        /// <summary>
        /// Builds both copies from Data as new arrays, so later edits never touch the caller's
        /// array. It is called from the constructor and again from WndProc. Each call throws away
        /// any unapplied edits and resets the applied copy.
        /// </summary>
        private void initData(byte[] Data)
        {
            BProfileData = new byte[Data.Length];
            BProfileRawData = new byte[Data.Length];
            for (int x = 0; (Data.Length > x); x++)
            {
                BProfileData[x] = Data[x];
                BProfileRawData[x] = Data[x];
            }
            // The slots and the level count are decoded first. The polling and lift-off controls
            // below do not depend on them.
            SwitchDPI();

            // Byte 0 is padded to eight binary digits in the same way as byte 6. Its low nibble is
            // a one-hot code: 1, 2, 4 or 8 checks P1000, P500, P250 or P125. Any other value
            // checks no radio button here.
            string ab = Convert.ToString(BProfileData[0 + 256 * MainPage.Define.NowProfile], 2);
            if (ab.Length < 8)
            {
                int ac = 0;
                while (ab.Length < 8)
                {
                    ab = "0" + ab; //轉換為8位元長度的二進制羅值
                    ac++;
                }
            }
            switch (Convert.ToByte(ab.Substring(4, 4), 2))
            {
                case 1:
                    P1000.IsChecked = true;
                    break;
                case 2:
                    P500.IsChecked = true;
                    break;
                case 4:
                    P250.IsChecked = true;
                    break;
                case 8:
                    P125.IsChecked = true;
                    break;
                default:
                    break;
            }
            // Byte 2 is formatted as two hex digits and only the second one, the low nibble, is
            // used. Example: 0x8A gives "8A", and the digit 'A' is 10, which falls between 7 and
            // 15 and becomes the slider value. A digit below 7 pins the slider to its Minimum.
            string ad = string.Format("{0:X2}", BProfileData[2 + 256 * MainPage.Define.NowProfile]);
            string ae = ad.Substring(1, 1);
            if (Convert.ToInt16(ae, 16) < 7)
            {
                LiftOFFSlider.Value = LiftOFFSlider.Minimum;
            }
            else if (Convert.ToInt16(ae, 16) > 15)
            {
                LiftOFFSlider.Value = LiftOFFSlider.Maximum;
            }
            else
            {
                LiftOFFSlider.Value = Convert.ToInt16(ae, 16);
            }
        }
        /// <summary>
        /// Guard shared by the slider, text-box and LinkB2 handlers. While it is false, text
        /// changes do not move the sliders and slider moves do not write bytes, so code can fill
        /// controls without feedback. UpdateDPIUIValue and D1_MouseLeftButtonUp clear it first and
        /// set it again just before they assign slider values. Window_Loaded also sets it.
        /// </summary>
        private bool windowisactive = false;
        // DPI數值
        private void UpdateDPIUIValue(int c)
        {
            // Refreshes the four slot rows, and the sliders for slot c (0 to 3), from
            // BProfileData. For slot k the flag byte is at 7 + 3k, the X value at 8 + 3k and the Y
            // value at 9 + 3k. Clearing windowisactive first keeps the text assignments below from
            // pushing values into the sliders.
            windowisactive = false;
            (LinkB2.Background as ImageBrush).ImageSource.ToString();
            #region 同步視窗
            // A slot whose X and Y bytes are equal is shown as linked: its single XY box is shown
            // and enabled, and the separate X and Y boxes and their labels are hidden and
            // disabled. Unequal bytes show the separate pair instead. The same test repeats for
            // slots 2, 3 and 4.
            if (BProfileData[8 + 256 * MainPage.Define.NowProfile] == BProfileData[9 + 256 * MainPage.Define.NowProfile])
            {
                T1X.Visibility = Visibility.Hidden; T1Y.Visibility = Visibility.Hidden;
                LT1X.Visibility = Visibility.Hidden; LT1Y.Visibility = Visibility.Hidden;
                T1X.IsEnabled = false; T1Y.IsEnabled = false;
                LT1X.IsEnabled = false; LT1Y.IsEnabled = false;
                T1XY.Visibility = Visibility.Visible; T1XY.IsEnabled = true;
            }
            else
            {
                T1X.Visibility = Visibility.Visible; T1Y.Visibility = Visibility.Visible;
                LT1X.Visibility = Visibility.Visible; LT1Y.Visibility = Visibility.Visible;
                T1X.IsEnabled = true; T1Y.IsEnabled = true;
                LT1X.IsEnabled = true; LT1Y.IsEnabled = true;
                T1XY.Visibility = Visibility.Hidden; T1XY.IsEnabled = false;
            }
            // Slot 2 uses the X byte at 11 and the Y byte at 12.
            if (BProfileData[11 + 256 * MainPage.Define.NowProfile] == BProfileData[12 + 256 * MainPage.Define.NowProfile])
            {
                T2X.Visibility = Visibility.Hidden; T2Y.Visibility = Visibility.Hidden;
                LT2X.Visibility = Visibility.Hidden; LT2Y.Visibility = Visibility.Hidden;
                T2X.IsEnabled = false; T2Y.IsEnabled = false;
                LT2X.IsEnabled = false; LT2Y.IsEnabled = false;
                T2XY.Visibility = Visibility.Visible; T2XY.IsEnabled = true;
            }
            else
            {
                T2X.Visibility = Visibility.Visible; T2Y.Visibility = Visibility.Visible;
                LT2X.Visibility = Visibility.Visible; LT2Y.Visibility = Visibility.Visible;
                T2X.IsEnabled = true; T2Y.IsEnabled = true;
                LT2X.IsEnabled = true; LT2Y.IsEnabled = true;
                T2XY.Visibility = Visibility.Hidden; T2XY.IsEnabled = false;
            }
            // Slot 3 uses bytes 14 and 15; slot 4 below uses bytes 17 and 18.
            if (BProfileData[14 + 256 * MainPage.Define.NowProfile] == BProfileData[15 + 256 * MainPage.Define.NowProfile])
            {
                T3X.Visibility = Visibility.Hidden; T3Y.Visibility = Visibility.Hidden;
                LT3X.Visibility = Visibility.Hidden; LT3Y.Visibility = Visibility.Hidden;
                T3X.IsEnabled = false; T3Y.IsEnabled = false;
                LT3X.IsEnabled = false; LT3Y.IsEnabled = false;
                T3XY.Visibility = Visibility.Visible; T3XY.IsEnabled = true;
            }
            else
            {
                T3X.Visibility = Visibility.Visible; T3Y.Visibility = Visibility.Visible;
                LT3X.Visibility = Visibility.Visible; LT3Y.Visibility = Visibility.Visible;
                T3X.IsEnabled = true; T3Y.IsEnabled = true;
                LT3X.IsEnabled = true; LT3Y.IsEnabled = true;
                T3XY.Visibility = Visibility.Hidden; T3XY.IsEnabled = false;
            }
            if (BProfileData[17 + 256 * MainPage.Define.NowProfile] == BProfileData[18 + 256 * MainPage.Define.NowProfile])
            {
                T4X.Visibility = Visibility.Hidden; T4Y.Visibility = Visibility.Hidden;
                LT4X.Visibility = Visibility.Hidden; LT4Y.Visibility = Visibility.Hidden;
                T4X.IsEnabled = false; T4Y.IsEnabled = false;
                LT4X.IsEnabled = false; LT4Y.IsEnabled = false;
                T4XY.Visibility = Visibility.Visible; T4XY.IsEnabled = true;
            }
            else
            {
                T4X.Visibility = Visibility.Visible; T4Y.Visibility = Visibility.Visible;
                LT4X.Visibility = Visibility.Visible; LT4Y.Visibility = Visibility.Visible;
                T4X.IsEnabled = true; T4Y.IsEnabled = true;
                LT4X.IsEnabled = true; LT4Y.IsEnabled = true;
                T4XY.Visibility = Visibility.Hidden; T4XY.IsEnabled = false;
            }
            #endregion

            // Fills every slot's boxes. Each stored byte and a flag go through
            // MainPage.Functions.A95_225PathSliderValue, and the result is multiplied by 100 for
            // display. The separate X and Y boxes use bit 0 and bit 1 of the flag byte, read with
            // MainPage.Functions.ReturnBitData. The linked XY box passes the whole flag byte
            // together with the Y value.
            T1X.Text = (MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[8 + 256 * MainPage.Define.NowProfile]), MainPage.Functions.ReturnBitData(BProfileData[7 + 256 * MainPage.Define.NowProfile], 0)) * 100).ToString();
            T1Y.Text = (MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[9 + 256 * MainPage.Define.NowProfile]), MainPage.Functions.ReturnBitData(BProfileData[7 + 256 * MainPage.Define.NowProfile], 1)) * 100).ToString();
            T1XY.Text = (MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[9 + 256 * MainPage.Define.NowProfile]), ((byte)(BProfileData[7 + 256 * MainPage.Define.NowProfile]))) * 100).ToString();
            T2X.Text = (MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[11 + 256 * MainPage.Define.NowProfile]), MainPage.Functions.ReturnBitData(BProfileData[10 + 256 * MainPage.Define.NowProfile], 0)) * 100).ToString();
            T2Y.Text = (MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[12 + 256 * MainPage.Define.NowProfile]), MainPage.Functions.ReturnBitData(BProfileData[10 + 256 * MainPage.Define.NowProfile], 1)) * 100).ToString();
            T2XY.Text = (MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[12 + 256 * MainPage.Define.NowProfile]), ((byte)(BProfileData[10 + 256 * MainPage.Define.NowProfile]))) * 100).ToString();
            T3X.Text = (MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[14 + 256 * MainPage.Define.NowProfile]), MainPage.Functions.ReturnBitData(BProfileData[13 + 256 * MainPage.Define.NowProfile], 0)) * 100).ToString();
            T3Y.Text = (MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[15 + 256 * MainPage.Define.NowProfile]), MainPage.Functions.ReturnBitData(BProfileData[13 + 256 * MainPage.Define.NowProfile], 1)) * 100).ToString();
            T3XY.Text = (MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[15 + 256 * MainPage.Define.NowProfile]), ((byte)(BProfileData[13 + 256 * MainPage.Define.NowProfile]))) * 100).ToString();
            T4X.Text = (MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[17 + 256 * MainPage.Define.NowProfile]), MainPage.Functions.ReturnBitData(BProfileData[16 + 256 * MainPage.Define.NowProfile], 0)) * 100).ToString();
            T4Y.Text = (MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[18 + 256 * MainPage.Define.NowProfile]), MainPage.Functions.ReturnBitData(BProfileData[16 + 256 * MainPage.Define.NowProfile], 1)) * 100).ToString();
            T4XY.Text = (MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[18 + 256 * MainPage.Define.NowProfile]), ((byte)(BProfileData[16 + 256 * MainPage.Define.NowProfile]))) * 100).ToString();

            // Loads the sliders for slot c only. Each branch sets LinkB2 to both states in turn,
            // so the event for the final state is always raised, even when the box was already in
            // that state. windowisactive is still false during the toggle, so the LinkB2 handlers
            // only switch visibility and enable Apply. The flag is set just before the slider
            // values are assigned, so SenSlider_ValueChanged writes any changed value back into
            // the same bytes and moves the value labels.
            switch (c)
            {
                case 0:
                    // For a linked slot the toggle ends unchecked, which shows the single
                    // SenSlider and hides the X/Y grid. The slider then gets the X byte with the
                    // whole flag byte.
                    if (BProfileData[8 + 256 * MainPage.Define.NowProfile] == BProfileData[9 + 256 * MainPage.Define.NowProfile])
                    {
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;
                        windowisactive = true;
                        SenSlider.Value = MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[8 + 256 * MainPage.Define.NowProfile]), (byte)(BProfileData[7 + 256 * MainPage.Define.NowProfile]));
                    }
                    else
                    {
                        // For a split slot the X/Y grid is shown here explicitly as well as by
                        // LinkB2_Checked. Each axis slider gets its own byte with its own flag
                        // bit.
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;
                        windowisactive = true;
                        SenSliderX.Value = MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[8 + 256 * MainPage.Define.NowProfile]), MainPage.Functions.ReturnBitData((byte)(BProfileData[7 + 256 * MainPage.Define.NowProfile]), 0));
                        SenSliderY.Value = MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[9 + 256 * MainPage.Define.NowProfile]), MainPage.Functions.ReturnBitData((byte)(BProfileData[7 + 256 * MainPage.Define.NowProfile]), 1));
                    }
                    break;
                // Slots 2 to 4 repeat case 0 with every offset moved by 3 per slot: the flag, X
                // and Y bytes are at 10/11/12, 13/14/15 and 16/17/18.
                case 1:
                    if (BProfileData[11 + 256 * MainPage.Define.NowProfile] == BProfileData[12 + 256 * MainPage.Define.NowProfile])
                    {
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;
                        windowisactive = true;
                        SenSlider.Value = MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[11 + 256 * MainPage.Define.NowProfile]), (byte)(BProfileData[10 + 256 * MainPage.Define.NowProfile]));
                    }
                    else
                    {
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;
                        windowisactive = true;
                        SenSliderX.Value = MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[11 + 256 * MainPage.Define.NowProfile]), MainPage.Functions.ReturnBitData((byte)(BProfileData[10 + 256 * MainPage.Define.NowProfile]), 0));
                        SenSliderY.Value = MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[12 + 256 * MainPage.Define.NowProfile]), MainPage.Functions.ReturnBitData((byte)(BProfileData[10 + 256 * MainPage.Define.NowProfile]), 1));
                    }
                    break;
                case 2:
                    if (BProfileData[14 + 256 * MainPage.Define.NowProfile] == BProfileData[15 + 256 * MainPage.Define.NowProfile])
                    {
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;
                        windowisactive = true;
                        SenSlider.Value = MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[14 + 256 * MainPage.Define.NowProfile]), (byte)(BProfileData[13 + 256 * MainPage.Define.NowProfile]));
                    }
                    else
                    {
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;
                        windowisactive = true;
                        SenSliderX.Value = MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[14 + 256 * MainPage.Define.NowProfile]), MainPage.Functions.ReturnBitData((byte)(BProfileData[13 + 256 * MainPage.Define.NowProfile]), 0));
                        SenSliderY.Value = MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[15 + 256 * MainPage.Define.NowProfile]), MainPage.Functions.ReturnBitData((byte)(BProfileData[13 + 256 * MainPage.Define.NowProfile]), 1));
                    }
                    break;
                case 3:
                    if (BProfileData[17 + 256 * MainPage.Define.NowProfile] == BProfileData[18 + 256 * MainPage.Define.NowProfile])
                    {
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;
                        windowisactive = true;
                        SenSlider.Value = MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[17 + 256 * MainPage.Define.NowProfile]), (byte)(BProfileData[16 + 256 * MainPage.Define.NowProfile]));
                    }
                    else
                    {
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;
                        windowisactive = true;
                        SenSliderX.Value = MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[17 + 256 * MainPage.Define.NowProfile]), MainPage.Functions.ReturnBitData((byte)(BProfileData[16 + 256 * MainPage.Define.NowProfile]), 0));
                        SenSliderY.Value = MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[18 + 256 * MainPage.Define.NowProfile]), MainPage.Functions.ReturnBitData((byte)(BProfileData[16 + 256 * MainPage.Define.NowProfile]), 1));
                    }
                    break;
                // A c outside 0 to 3, which SwitchDPI passes when the low nibble is above 3,
                // leaves every slider unchanged.
                default:
                    break;
            }
        }
        #region DPI_UI
        /// <summary>
        /// Window message hook, added in Window_Loaded. For message 255 with either of two wParam
        /// codes it reloads the whole dialog from EEPROM.EEPROMAddress.ProfileData and shows the
        /// wait cursor during the reload; unapplied edits in BProfileData are replaced. It always
        /// returns IntPtr.Zero and never sets handled, so every message still reaches normal
        /// processing.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (Msg)
            {
                case 255:
                    int ASG = (int)wParam;
                    switch (ASG)
                    {
                        case (41475):
                            Cursor = Cursors.Wait;
                            initData(EEPROM.EEPROMAddress.ProfileData);
                            // Setting Cursor to null removes the window's own cursor, so the
                            // default cursor comes back.
                            Cursor = null;
                            break;
                        case (41731):
                            Cursor = Cursors.Wait;
                            initData(EEPROM.EEPROMAddress.ProfileData);
                            Cursor = null;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
            return IntPtr.Zero;
        }
        /// <summary>
        /// The hook needs a window handle, which exists by the time Loaded runs, so it is added
        /// here rather than in the constructor. Loaded runs after the constructor-time handlers, so
        /// disabling ApplyB here clears any enabling they did while the first values were filled
        /// in.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            System.IntPtr WindowHandle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            System.Windows.Interop.HwndSource src2 = System.Windows.Interop.HwndSource.FromHwnd(WindowHandle);
            src2.AddHook(new HwndSourceHook(this.WndProc));
            windowisactive = true;
            ApplyB.IsEnabled = false;
        }
        #endregion
        #region 視窗移動
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // WindowMouseXY is updated by Window_MouseMove. Only presses inside the top-left
                // area of 545 by 33 pixels move the window. DragMove throws
                // InvalidOperationException when the left button is no longer pressed, and that
                // case is ignored.
                if (WindowMouseXY.X < 545 && WindowMouseXY.Y < 33) { DragMove(); }
            }
            catch (InvalidOperationException) { }
        }
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            // Keeps the last pointer position, relative to the window, for the drag-area test.
            WindowMouseXY = Mouse.GetPosition(this);
        }
        #endregion
        #region ApplyB、CancelB、OKB...設計.
        private void ApplyB_MouseEnter(object sender, MouseEventArgs e)
        {
            // On hover ApplyB's background changes to the ON image, and on leave it changes back
            // to OFF; both calls pass the white brush Color1.
            MainPage.LabelSet.BackGround(((Label)sender), new Uri(@"pack://application:,,,/Resources/VENTUSX/KeyButtonON.png"), Color1);
        }
        private void ApplyB_MouseLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround(((Label)sender), new Uri(@"pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png"), Color1);
        }
        private void ApplyB_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the press as handled so it stops bubbling toward the window's drag handler.
            // D1_MouseDown does the same for the slot grids.
            e.Handled = true;
        }
        /// <summary>
        /// Puts back every byte of the current profile whose edited or applied value differs from
        /// EEPROM.EEPROMAddress.ProfileData and sends each one. It also compares BProfileRawData,
        /// so changes already sent with Apply are reverted too, even when edited back.
        /// </summary>
        private void CancelB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            for (int kc = 0; 256 > kc; kc++)
            {
                if (BProfileData[kc + 256 * MainPage.Define.NowProfile] != EEPROM.EEPROMAddress.ProfileData[kc + 256 * MainPage.Define.NowProfile] || BProfileRawData[kc + 256 * MainPage.Define.NowProfile] != EEPROM.EEPROMAddress.ProfileData[kc + 256 * MainPage.Define.NowProfile])
                {
                    BProfileData[kc + 256 * MainPage.Define.NowProfile] = EEPROM.EEPROMAddress.ProfileData[kc + 256 * MainPage.Define.NowProfile];
                    // Each changed byte is sent in its own feature report: 0x00, 0xc4, 0x0F, 0x00,
                    // then the offset inside the profile (0 to 255, without the 256 * NowProfile
                    // base), then the byte value.
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 0x0F, 0x00, (byte)(kc), BProfileData[kc + 256 * MainPage.Define.NowProfile] }, MainPage.Define.MouseDevice, 9);
                }
            }

            // After the bytes, one more report with 0x01 in the fourth position carries the low
            // hex digit of byte 6, which holds the active-slot bits read by SwitchDPI. Example:
            // byte 6 = 0x42 formats as "42", so 2 is sent.
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 0x0F, 0x01, Convert.ToByte(string.Format("{0:X2}", BProfileData[6 + 256 * MainPage.Define.NowProfile]).Substring(1, 1), 16) }, MainPage.Define.MouseDevice, 9);
            // Setting DialogResult closes the dialog; false tells the caller the edits were
            // dropped.
            DialogResult = false;
        }
        /// <summary>
        /// Commits the working copy. Any byte that differs from EEPROM.EEPROMAddress.ProfileData,
        /// or that changed since the last Apply, is stored in that shared array and sent with the
        /// same report layout Cancel uses. The active-slot digit is then sent, and DialogResult
        /// true closes the dialog.
        /// </summary>
        private void OKB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            for (int l = 0; 256 > l; l++)
            {
                // The second test catches a byte that was edited back to its stored value after a
                // different value had been applied, because the device still holds the applied
                // value.
                if (BProfileData[l + 256 * MainPage.Define.NowProfile] != EEPROM.EEPROMAddress.ProfileData[l + 256 * MainPage.Define.NowProfile] || BProfileRawData[l + 256 * MainPage.Define.NowProfile] != BProfileData[l + 256 * MainPage.Define.NowProfile])
                {
                    EEPROM.EEPROMAddress.ProfileData[l + 256 * MainPage.Define.NowProfile] = BProfileData[l + 256 * MainPage.Define.NowProfile];
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 0x0F, 0x00, (byte)(l), BProfileData[l + 256 * MainPage.Define.NowProfile] }, MainPage.Define.MouseDevice, 9);
                }
            }

            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 0x0F, 0x01, Convert.ToByte(string.Format("{0:X2}", BProfileData[6 + 256 * MainPage.Define.NowProfile]).Substring(1, 1), 16) }, MainPage.Define.MouseDevice, 9);
            DialogResult = true;
        }
        /// <summary>
        /// Sends only the bytes where the working copy differs from BProfileRawData and copies each
        /// one into BProfileRawData. EEPROM.EEPROMAddress.ProfileData is left untouched, so Cancel
        /// can still restore the device. The active-slot digit is sent every time, even when no
        /// byte changed, and Apply stays disabled until the next edit.
        /// </summary>
        private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            for (int l = 0; 256 > l; l++)
            {
                // The comparison is against the applied copy only, so a byte edited and then
                // edited back before Apply is not sent.
                if (BProfileData[l + 256 * MainPage.Define.NowProfile] != BProfileRawData[l + 256 * MainPage.Define.NowProfile])
                {
                    BProfileRawData[l + 256 * MainPage.Define.NowProfile] = BProfileData[l + 256 * MainPage.Define.NowProfile];
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 0x0F, 0x00, (byte)(l), BProfileData[l + 256 * MainPage.Define.NowProfile] }, MainPage.Define.MouseDevice, 9);
                }
            }

            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 0x0F, 0x01, Convert.ToByte(string.Format("{0:X2}", BProfileData[6 + 256 * MainPage.Define.NowProfile]).Substring(1, 1), 16) }, MainPage.Define.MouseDevice, 9);
            ApplyB.IsEnabled = false;
        }
        #endregion






        #region Event.
        #region LEVEL設定
        /// <summary>
        /// Rebuilds byte 6 when the slot count changes. The high nibble becomes index + 1, bits 2
        /// and 3 are kept, and the low two bits (the active slot) are clamped to the new last slot,
        /// whose grid is raised. Example: 0x43 with index 1 chosen gives b = "11", which is 3 and
        /// above 1, so D2 is raised, b becomes "01", and the byte is "0010" + "00" + "01" = 0x21.
        /// Only slots D1 to D(index + 1) stay visible.
        /// </summary>
        private void DLEVELS_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string a = Convert.ToString((BProfileData[256 * MainPage.Define.NowProfile + 6]), 2);
            string b, c;
            if (a.Length < 8)
            {
                int i = 0;
                while (a.Length < 8)
                {
                    a = "0" + a; //轉換為8位元長度的二進制羅值
                    i++;
                }
            }
            // b holds the low two bits, the active slot 0 to 3. c holds bits 2 and 3, which are
            // copied through unchanged.
            b = a.Substring(6, 2);
            c = a.Substring(4, 2);

            switch (DLEVELS.SelectedIndex)
            {
                case 0:
                    // With one slot, any nonzero active slot is out of range, so D1 is raised and
                    // b is reset to 0. Cases 1 and 2 clamp to slots 1 and 2 in the same way.
                    if (Convert.ToInt16(b, 2) > 0)
                    {
                        D1.SetValue(Panel.ZIndexProperty, 1);
                        D2.SetValue(Panel.ZIndexProperty, 0);
                        D3.SetValue(Panel.ZIndexProperty, 0);
                        D4.SetValue(Panel.ZIndexProperty, 0);
                        b = "00";
                    }
                    a = "0001" + c + b;
                    BProfileData[256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(a, 2);
                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Hidden;
                    D3.Visibility = Visibility.Hidden;
                    D4.Visibility = Visibility.Hidden;
                    break;
                case 1:
                    if (Convert.ToInt16(b, 2) > 1)
                    {
                        D1.SetValue(Panel.ZIndexProperty, 0);
                        D2.SetValue(Panel.ZIndexProperty, 1);
                        D3.SetValue(Panel.ZIndexProperty, 0);
                        D4.SetValue(Panel.ZIndexProperty, 0);
                        b = "01";
                    }
                    a = "0010" + c + b;
                    BProfileData[256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(a, 2);
                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Visible;
                    D3.Visibility = Visibility.Hidden;
                    D4.Visibility = Visibility.Hidden;
                    break;
                case 2:
                    if (Convert.ToInt16(b, 2) > 2)
                    {
                        D1.SetValue(Panel.ZIndexProperty, 0);
                        D2.SetValue(Panel.ZIndexProperty, 0);
                        D3.SetValue(Panel.ZIndexProperty, 1);
                        D4.SetValue(Panel.ZIndexProperty, 0);
                        b = "10";
                    }
                    a = "0011" + c + b;
                    BProfileData[256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(a, 2);
                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Visible;
                    D3.Visibility = Visibility.Visible;
                    D4.Visibility = Visibility.Hidden;
                    break;
                case 3:
                    if (Convert.ToInt16(b, 2) > 3)
                    {
                        D1.SetValue(Panel.ZIndexProperty, 0);
                        D2.SetValue(Panel.ZIndexProperty, 0);
                        D3.SetValue(Panel.ZIndexProperty, 0);
                        D4.SetValue(Panel.ZIndexProperty, 1);
                        b = "11";
                    }
                    a = "0100" + c + b;
                    BProfileData[256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(a, 2);
                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Visible;
                    D3.Visibility = Visibility.Visible;
                    D4.Visibility = Visibility.Visible;
                    break;
                default:
                    break;
            }

            // Reloads the sliders for the active slot, which may have been clamped. With no
            // selection (index -1) the byte is not rewritten and b keeps its old value. Any change
            // of the level count enables Apply.
            UpdateDPIUIValue(Convert.ToByte(b, 2));
            ApplyB.IsEnabled = true;
        }
        #endregion
        #region DPI-LEVEL
        private void D1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// Shared handler for the four slot grids, also called from the text boxes' preview
        /// handlers; sender must be a Grid named D1 to D4. It writes the chosen slot into the low
        /// two bits of byte 6, keeps the upper six bits, raises that grid and loads its sliders as
        /// UpdateDPIUIValue does. Example: byte 6 = 0x40 with D3 clicked gives "010000" + "10" =
        /// 0x42.
        /// </summary>
        private void D1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)    //DPI切換Level
        {
            windowisactive = false;
            (LinkB2.Background as ImageBrush).ImageSource.ToString();
            string i = Convert.ToString(BProfileData[256 * MainPage.Define.NowProfile + 6], 2);
            if (i.Length < 8)
            {
                int l = 0;
                while (i.Length < 8)
                {
                    i = "0" + i; //轉換為8位元長度的二進制羅值
                    l++;
                }
            }
            if (((Grid)sender).Name == "D1")
            {
                BProfileData[256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(i.Substring(0, 6) + "00", 2);
                D1.SetValue(Panel.ZIndexProperty, 1);
                D2.SetValue(Panel.ZIndexProperty, 0);
                D3.SetValue(Panel.ZIndexProperty, 0);
                D4.SetValue(Panel.ZIndexProperty, 0);
                // Linked or split is decided by comparing the slot's X and Y bytes, as in
                // UpdateDPIUIValue. The LinkB2 toggle runs while windowisactive is false, so it
                // only changes visibility.
                if (BProfileData[8 + 256 * MainPage.Define.NowProfile] == BProfileData[9 + 256 * MainPage.Define.NowProfile])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[8 + 256 * MainPage.Define.NowProfile]), (byte)(BProfileData[7 + 256 * MainPage.Define.NowProfile]));
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderX.Value = MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[8 + 256 * MainPage.Define.NowProfile]), MainPage.Functions.ReturnBitData((byte)(BProfileData[7 + 256 * MainPage.Define.NowProfile]), 0));
                    SenSliderY.Value = MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[9 + 256 * MainPage.Define.NowProfile]), MainPage.Functions.ReturnBitData((byte)(BProfileData[7 + 256 * MainPage.Define.NowProfile]), 1));
                }
            }
            else if (((Grid)sender).Name == "D2")
            {
                BProfileData[256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(i.Substring(0, 6) + "01", 2);
                D1.SetValue(Panel.ZIndexProperty, 0);
                D2.SetValue(Panel.ZIndexProperty, 1);
                D3.SetValue(Panel.ZIndexProperty, 0);
                D4.SetValue(Panel.ZIndexProperty, 0);
                if (BProfileData[11 + 256 * MainPage.Define.NowProfile] == BProfileData[12 + 256 * MainPage.Define.NowProfile])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[11 + 256 * MainPage.Define.NowProfile]), (byte)(BProfileData[10 + 256 * MainPage.Define.NowProfile]));
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderX.Value = MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[11 + 256 * MainPage.Define.NowProfile]), MainPage.Functions.ReturnBitData((byte)(BProfileData[10 + 256 * MainPage.Define.NowProfile]), 0));
                    SenSliderY.Value = MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[12 + 256 * MainPage.Define.NowProfile]), MainPage.Functions.ReturnBitData((byte)(BProfileData[10 + 256 * MainPage.Define.NowProfile]), 1));
                }
            }
            else if (((Grid)sender).Name == "D3")
            {
                BProfileData[256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(i.Substring(0, 6) + "10", 2);
                D1.SetValue(Panel.ZIndexProperty, 0);
                D2.SetValue(Panel.ZIndexProperty, 0);
                D3.SetValue(Panel.ZIndexProperty, 1);
                D4.SetValue(Panel.ZIndexProperty, 0);
                if (BProfileData[14 + 256 * MainPage.Define.NowProfile] == BProfileData[15 + 256 * MainPage.Define.NowProfile])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[14 + 256 * MainPage.Define.NowProfile]), (byte)(BProfileData[13 + 256 * MainPage.Define.NowProfile]));
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderX.Value = MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[14 + 256 * MainPage.Define.NowProfile]), MainPage.Functions.ReturnBitData((byte)(BProfileData[13 + 256 * MainPage.Define.NowProfile]), 0));
                    SenSliderY.Value = MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[15 + 256 * MainPage.Define.NowProfile]), MainPage.Functions.ReturnBitData((byte)(BProfileData[13 + 256 * MainPage.Define.NowProfile]), 1));
                }
            }
            else if (((Grid)sender).Name == "D4")
            {
                BProfileData[256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(i.Substring(0, 6) + "11", 2);
                D1.SetValue(Panel.ZIndexProperty, 0);
                D2.SetValue(Panel.ZIndexProperty, 0);
                D3.SetValue(Panel.ZIndexProperty, 0);
                D4.SetValue(Panel.ZIndexProperty, 1);
                if (BProfileData[17 + 256 * MainPage.Define.NowProfile] == BProfileData[18 + 256 * MainPage.Define.NowProfile])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[17 + 256 * MainPage.Define.NowProfile]), (byte)(BProfileData[16 + 256 * MainPage.Define.NowProfile]));
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderX.Value = MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[17 + 256 * MainPage.Define.NowProfile]), MainPage.Functions.ReturnBitData((byte)(BProfileData[16 + 256 * MainPage.Define.NowProfile]), 0));
                    SenSliderY.Value = MainPage.Functions.A95_225PathSliderValue((byte)(BProfileData[18 + 256 * MainPage.Define.NowProfile]), MainPage.Functions.ReturnBitData((byte)(BProfileData[16 + 256 * MainPage.Define.NowProfile]), 1));
                }
            }
            // Any slot click counts as an edit, even a click on the slot that is already active.
            ApplyB.IsEnabled = true;
        }
        #endregion
        #region DPI-Slider
        /// <summary>
        /// Shared handler for SenSliderX, SenSliderY and the linked SenSlider. It does nothing
        /// while windowisactive is false, and it also requires the X, Y and XY labels to be
        /// non-null before it writes anything. The value is first rounded to a whole number; if
        /// that changes it, the assignment raises this handler again with the whole value.
        /// </summary>
        private void SenSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (windowisactive)
            {
                if ((X != null) && (Y != null) && (XY != null))
                {
                    ((Slider)sender).Value = Convert.ToInt32(((Slider)sender).Value);
                    if (((Slider)sender).Name == "SenSliderX")
                    {
                        // The X label follows the thumb: its left margin is 11 + (value - 1) * 3
                        // pixels and its text is value * 100. Example: value 16 gives a margin of
                        // 56 and the text 1600.
                        X.Margin = new Thickness((11) + (((Slider)sender).Value - 1) * 3, 4, 0, 0);
                        X.Content = ((Slider)sender).Value * 100;
                        // The active slot is whichever grid has ZIndex 1. Bit 0 of that slot's
                        // flag byte is set when the value is above 57 and cleared otherwise, and
                        // its X byte gets MainPage.Functions.A95_225PathDPIValue of the value.
                        // Example: 58 (5800) sets the bit and 57 (5700) clears it. If no grid has
                        // ZIndex 1, nothing is written.
                        if (Panel.GetZIndex(D1) == 1)
                        {
                            if (((Slider)sender).Value > 57)
                            {
                                BProfileData[7 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.SetByteBit(BProfileData[7 + 256 * MainPage.Define.NowProfile], 0, "1");
                            }
                            else
                            {
                                BProfileData[7 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.SetByteBit(BProfileData[7 + 256 * MainPage.Define.NowProfile], 0, "0");
                            }
                            T1X.Text = X.Content.ToString();
                            BProfileData[8 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D2) == 1)
                        {
                            if (((Slider)sender).Value > 57)
                            {
                                BProfileData[10 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.SetByteBit(BProfileData[10 + 256 * MainPage.Define.NowProfile], 0, "1");
                            }
                            else
                            {
                                BProfileData[10 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.SetByteBit(BProfileData[10 + 256 * MainPage.Define.NowProfile], 0, "0");
                            }
                            T2X.Text = X.Content.ToString();
                            BProfileData[11 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D3) == 1)
                        {
                            if (((Slider)sender).Value > 57)
                            {
                                BProfileData[13 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.SetByteBit(BProfileData[13 + 256 * MainPage.Define.NowProfile], 0, "1");
                            }
                            else
                            {
                                BProfileData[13 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.SetByteBit(BProfileData[13 + 256 * MainPage.Define.NowProfile], 0, "0");
                            }
                            T3X.Text = X.Content.ToString();
                            BProfileData[14 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D4) == 1)
                        {
                            if (((Slider)sender).Value > 57)
                            {
                                BProfileData[16 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.SetByteBit(BProfileData[16 + 256 * MainPage.Define.NowProfile], 0, "1");
                            }
                            else
                            {
                                BProfileData[16 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.SetByteBit(BProfileData[16 + 256 * MainPage.Define.NowProfile], 0, "0");
                            }
                            T4X.Text = X.Content.ToString();
                            BProfileData[17 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                        }
                    }
                    else if (((Slider)sender).Name == "SenSliderY")
                    {
                        // The Y axis mirrors X, using bit 1 of the flag byte and the active slot's
                        // Y byte. Its label sits on the second row, 33 pixels from the top.
                        Y.Margin = new Thickness((11) + (((Slider)sender).Value - 1) * 3, 33, 0, 0);
                        Y.Content = ((Slider)sender).Value * 100;
                        if (Panel.GetZIndex(D1) == 1)
                        {
                            T1Y.Text = Y.Content.ToString();
                            if (((Slider)sender).Value > 57)
                            {
                                BProfileData[7 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.SetByteBit(BProfileData[7 + 256 * MainPage.Define.NowProfile], 1, "1");
                            }
                            else
                            {
                                BProfileData[7 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.SetByteBit(BProfileData[7 + 256 * MainPage.Define.NowProfile], 1, "0");
                            }
                            BProfileData[9 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D2) == 1)
                        {
                            if (((Slider)sender).Value > 57)
                            {
                                BProfileData[10 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.SetByteBit(BProfileData[10 + 256 * MainPage.Define.NowProfile], 1, "1");
                            }
                            else
                            {
                                BProfileData[10 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.SetByteBit(BProfileData[10 + 256 * MainPage.Define.NowProfile], 1, "0");
                            }
                            T2Y.Text = Y.Content.ToString();
                            BProfileData[12 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D3) == 1)
                        {
                            if (((Slider)sender).Value > 57)
                            {
                                BProfileData[13 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.SetByteBit(BProfileData[13 + 256 * MainPage.Define.NowProfile], 1, "1");
                            }
                            else
                            {
                                BProfileData[13 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.SetByteBit(BProfileData[13 + 256 * MainPage.Define.NowProfile], 1, "0");
                            }
                            T3Y.Text = Y.Content.ToString();
                            BProfileData[15 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D4) == 1)
                        {
                            if (((Slider)sender).Value > 57)
                            {
                                BProfileData[16 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.SetByteBit(BProfileData[16 + 256 * MainPage.Define.NowProfile], 1, "1");
                            }
                            else
                            {
                                BProfileData[16 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.SetByteBit(BProfileData[16 + 256 * MainPage.Define.NowProfile], 1, "0");
                            }
                            T4Y.Text = Y.Content.ToString();
                            BProfileData[18 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                        }
                    }
                    else if (((Slider)sender).Name == "SenSlider")
                    {
                        // For the linked slider the flag byte is set to 3 (both bits) above 57, or
                        // to 0 otherwise. The same converted value is written to both the X and Y
                        // bytes, which is what makes UpdateDPIUIValue show the slot as linked on
                        // the next load. Its label starts at 80 pixels on row 214.
                        XY.Margin = new Thickness((80) + (((Slider)sender).Value - 1) * 3, 214, 0, 0);
                        XY.Content = ((Slider)sender).Value * 100;
                        if (Panel.GetZIndex(D1) == 1)
                        {
                            if (((Slider)sender).Value > 57)
                            {
                                BProfileData[7 + 256 * MainPage.Define.NowProfile] = 3;
                            }
                            else
                            {
                                BProfileData[7 + 256 * MainPage.Define.NowProfile] = 0;
                            }
                            T1XY.Text = XY.Content.ToString();
                            BProfileData[8 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                            BProfileData[9 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D2) == 1)
                        {
                            if (((Slider)sender).Value > 57)
                            {
                                BProfileData[10 + 256 * MainPage.Define.NowProfile] = 3;
                            }
                            else
                            {
                                BProfileData[10 + 256 * MainPage.Define.NowProfile] = 0;
                            }
                            T2XY.Text = XY.Content.ToString();
                            BProfileData[11 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                            BProfileData[12 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D3) == 1)
                        {
                            if (((Slider)sender).Value > 57)
                            {
                                BProfileData[13 + 256 * MainPage.Define.NowProfile] = 3;
                            }
                            else
                            {
                                BProfileData[13 + 256 * MainPage.Define.NowProfile] = 0;
                            }
                            T3XY.Text = XY.Content.ToString();
                            BProfileData[14 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                            BProfileData[15 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D4) == 1)
                        {
                            if (((Slider)sender).Value > 57)
                            {
                                BProfileData[16 + 256 * MainPage.Define.NowProfile] = 3;
                            }
                            else
                            {
                                BProfileData[16 + 256 * MainPage.Define.NowProfile] = 0;
                            }
                            T4XY.Text = XY.Content.ToString();
                            BProfileData[17 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                            BProfileData[18 + 256 * MainPage.Define.NowProfile] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                        }
                    }
                }
                // Any change made while windowisactive is true enables Apply, including the
                // deliberate write-backs that UpdateDPIUIValue and the slot clicks trigger.
                ApplyB.IsEnabled = true;
            }
        }
        #endregion
        #region LiftOFF濾波
        /// <summary>
        /// Shared Checked handler for P125, P250, P500 and P1000. It acts only while the window is
        /// active, so the IsChecked values set by initData are ignored. The low nibble of byte 0 is
        /// replaced with the one-hot code and the high nibble is kept. Example: 0x31 with P250
        /// chosen gives "0011" + "0100" = 0x34.
        /// </summary>
        private void P125_Checked(object sender, RoutedEventArgs e)
        {
            if (IsActive)
            {
                string a = Convert.ToString((BProfileData[256 * MainPage.Define.NowProfile]), 2);
                if (a.Length < 8)
                {
                    int i = 0;
                    while (a.Length < 8)
                    {
                        a = "0" + a; //轉換為8位元長度的二進制羅值
                        i++;
                    }
                }
                if (((RadioButton)sender).Name == "P125") { BProfileData[256 * MainPage.Define.NowProfile] = Convert.ToByte(a.Substring(0, 4) + "1000", 2); }
                else if (((RadioButton)sender).Name == "P250") { BProfileData[256 * MainPage.Define.NowProfile] = Convert.ToByte(a.Substring(0, 4) + "0100", 2); }
                else if (((RadioButton)sender).Name == "P500") { BProfileData[256 * MainPage.Define.NowProfile] = Convert.ToByte(a.Substring(0, 4) + "0010", 2); }
                else if (((RadioButton)sender).Name == "P1000") { BProfileData[256 * MainPage.Define.NowProfile] = Convert.ToByte(a.Substring(0, 4) + "0001", 2); }
                ApplyB.IsEnabled = true;
            }
        }
        /// <summary>
        /// Rounds the lift-off value to a whole number and stores it as 128 + value in byte 2, so
        /// slider value 10 is stored as 138 (0x8A), which initData reads back as 10. Like the
        /// polling handler, it ignores changes while the window is not active, including the value
        /// initData assigns.
        /// </summary>
        private void LiftOFFSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (IsActive)
            {
                LiftOFFSlider.Value = Convert.ToInt16(LiftOFFSlider.Value);
                BProfileData[2 + 256 * MainPage.Define.NowProfile] = (byte)(128 + LiftOFFSlider.Value);
                ApplyB.IsEnabled = true;
            }
        }
        #endregion
        #endregion
        #region PATH
        #region PathX變更燈號
        /// <summary>
        /// Lets only the top-row and numeric-keypad digit keys through. Any other key, editing keys
        /// included, is marked handled so the text box does not receive it.
        /// </summary>
        private void T1X_KeyDown(object sender, KeyEventArgs e)
        {
            if (((e.Key != Key.D0) && (e.Key != Key.D1) && (e.Key != Key.D2) && (e.Key != Key.D3) && (e.Key != Key.D4) && (e.Key != Key.D5) && (e.Key != Key.D6) && (e.Key != Key.D7) && (e.Key != Key.D8) && (e.Key != Key.D9) && (e.Key != Key.NumPad0) && (e.Key != Key.NumPad1) && (e.Key != Key.NumPad2) && (e.Key != Key.NumPad3) && (e.Key != Key.NumPad4) && (e.Key != Key.NumPad5) && (e.Key != Key.NumPad6) && (e.Key != Key.NumPad7) && (e.Key != Key.NumPad8) && (e.Key != Key.NumPad9)))
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Handler for the per-axis text boxes. The text is cut to five characters and capped at
        /// 11000. Then, while windowisactive is true, the value divided by 100 drives SenSliderX
        /// for names containing "X" and SenSliderY otherwise. Empty or non-numeric text makes
        /// Convert.ToInt32 throw a FormatException, which is caught, so the slider stays where it
        /// was.
        /// </summary>
        private void T1X_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Assigning Text inside TextChanged raises this handler again with the shortened text,
            // which then passes these checks.
            if (((TextBox)sender).Text.Length > 5)
            {
                ((TextBox)sender).Text = ((TextBox)sender).Text.Remove(5);
            }
            try
            {
                if (Convert.ToInt32(((TextBox)sender).Text) > 11000)
                {
                    ((TextBox)sender).Text = "11000";
                }
            }
            catch (SystemException) { }
            if (windowisactive)
            {
                if ((((TextBox)sender).Name).Contains("X"))
                {
                    try
                    {
                        // The integer division happens before the cast, so the slider only ever
                        // receives whole hundreds: "1699" gives 16, and the slider handler then
                        // rewrites the box as 1600.
                        SenSliderX.Value = (double)(Convert.ToInt32(((TextBox)sender).Text) / 100);
                    }
                    catch (SystemException) { }
                }
                else
                {
                    try
                    {
                        SenSliderY.Value = (double)(Convert.ToInt32(((TextBox)sender).Text) / 100);
                    }
                    catch (SystemException) { }
                }

            }
            ((TextBox)sender).Select(((TextBox)sender).Text.Length, 0);
        }
        /// <summary>
        /// Clicking a box whose slot is not active first activates that slot through
        /// D1_MouseLeftButtonUp, passing the slot grid as sender, and then focuses the box.
        /// </summary>
        private void T1X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(D1) == 0)
            {
                D1_MouseLeftButtonUp(D1, e);
                ((Control)(sender)).Focus();
            }
        }
        /// <summary>
        /// Same as slot 1, passing D2; the handlers for slots 3 and 4 below pass D3 and D4.
        /// </summary>
        private void T2X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(D2) == 0)
            {
                D1_MouseLeftButtonUp(D2, e);
                ((Control)(sender)).Focus();
            }
        }
        private void T3X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(D3) == 0)
            {
                D1_MouseLeftButtonUp(D3, e);
                ((Control)(sender)).Focus();
            }
        }
        private void T4X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(D4) == 0)
            {
                D1_MouseLeftButtonUp(D4, e);
                ((Control)(sender)).Focus();
            }
        }
        #endregion
        /// <summary>
        /// Applies the same five-character limit and 11000 cap as T1X_TextChanged, but for the
        /// linked XY boxes, which drive the single SenSlider.
        /// </summary>
        private void T1XY_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (((TextBox)sender).Text.Length > 5)
            {
                ((TextBox)sender).Text = ((TextBox)sender).Text.Remove(5);
            }
            try
            {
                if (Convert.ToInt32(((TextBox)sender).Text) > 11000)
                {
                    ((TextBox)sender).Text = "11000";
                }
            }
            catch (SystemException) { }
            if (windowisactive)
            {
                try
                {
                    SenSlider.Value = (double)(Convert.ToInt32(((TextBox)sender).Text) / 100);
                }
                catch (SystemException) { }
            }
            ((TextBox)sender).Select(((TextBox)sender).Text.Length, 0);
        }
        #region 三鍵連動
        /// <summary>
        /// Switches the active slot to separate axes: the X/Y slider grid replaces the single
        /// slider. While windowisactive is true, both axis sliders start from the linked value, so
        /// their handlers write that value into both bytes and set the flag bits one at a time.
        /// </summary>
        private void LinkB2_Checked(object sender, RoutedEventArgs e)
        {
            SenSliderGrid.Visibility = Visibility.Visible;
            SenSlider.Visibility = Visibility.Hidden;
            XY.Visibility = Visibility.Hidden;
            if (windowisactive)
            {
                SenSliderX.Value = SenSlider.Value;
                SenSliderY.Value = SenSlider.Value;
            }
            // The active slot is read from the grids' ZIndex. Only that slot's boxes switch to the
            // X and Y pair, and if no grid has ZIndex 1 no boxes change.
            if (Panel.GetZIndex(D1) == 1)
            {
                T1X.Visibility = Visibility.Visible; T1Y.Visibility = Visibility.Visible;
                LT1X.Visibility = Visibility.Visible; LT1Y.Visibility = Visibility.Visible;
                T1X.IsEnabled = true; T1Y.IsEnabled = true;
                LT1X.IsEnabled = true; LT1Y.IsEnabled = true;
                T1XY.Visibility = Visibility.Hidden; T1XY.IsEnabled = false;
            }
            else if (Panel.GetZIndex(D2) == 1)
            {
                T2X.Visibility = Visibility.Visible; T2Y.Visibility = Visibility.Visible;
                LT2X.Visibility = Visibility.Visible; LT2Y.Visibility = Visibility.Visible;
                T2X.IsEnabled = true; T2Y.IsEnabled = true;
                LT2X.IsEnabled = true; LT2Y.IsEnabled = true;
                T2XY.Visibility = Visibility.Hidden; T2XY.IsEnabled = false;
            }
            else if (Panel.GetZIndex(D3) == 1)
            {
                T3X.Visibility = Visibility.Visible; T3Y.Visibility = Visibility.Visible;
                LT3X.Visibility = Visibility.Visible; LT3Y.Visibility = Visibility.Visible;
                T3X.IsEnabled = true; T3Y.IsEnabled = true;
                LT3X.IsEnabled = true; LT3Y.IsEnabled = true;
                T3XY.Visibility = Visibility.Hidden; T3XY.IsEnabled = false;
            }
            else if (Panel.GetZIndex(D4) == 1)
            {
                T4X.Visibility = Visibility.Visible; T4Y.Visibility = Visibility.Visible;
                LT4X.Visibility = Visibility.Visible; LT4Y.Visibility = Visibility.Visible;
                T4X.IsEnabled = true; T4Y.IsEnabled = true;
                LT4X.IsEnabled = true; LT4Y.IsEnabled = true;
                T4XY.Visibility = Visibility.Hidden; T4XY.IsEnabled = false;
            }
            ApplyB.IsEnabled = true;
        }
        /// <summary>
        /// Switches the active slot back to one linked slider. While windowisactive is true,
        /// SenSlider takes the value of SenSliderX. ValueChanged only fires on a change, so an
        /// equal value is first nudged by one (down at Maximum, up otherwise) and then set back,
        /// which makes the linked handler always write the X value into both bytes. Example: with
        /// both at 16, SenSlider goes to 17 and then back to 16.
        /// </summary>
        private void LinkB2_Unchecked(object sender, RoutedEventArgs e)
        {
            SenSliderGrid.Visibility = Visibility.Hidden;
            SenSlider.Visibility = Visibility.Visible;
            XY.Visibility = Visibility.Visible;
            if (windowisactive)
            {
                if (SenSlider.Value != SenSliderX.Value)
                {
                    SenSlider.Value = SenSliderX.Value;
                }
                else if (SenSlider.Value == SenSlider.Minimum)
                {
                    SenSlider.Value = SenSlider.Value + 1;
                    SenSlider.Value = SenSliderX.Value;
                }
                else if (SenSlider.Value == SenSlider.Maximum)
                {
                    SenSlider.Value = SenSlider.Value - 1;
                    SenSlider.Value = SenSliderX.Value;
                }
                else
                {
                    SenSlider.Value = SenSlider.Value + 1;
                    SenSlider.Value = SenSliderX.Value;
                }
            }
            // Only the active slot's separate boxes are hidden and replaced by its XY box.
            if (Panel.GetZIndex(D1) == 1)
            {
                T1X.Visibility = Visibility.Hidden; T1Y.Visibility = Visibility.Hidden;
                LT1X.Visibility = Visibility.Hidden; LT1Y.Visibility = Visibility.Hidden;
                T1X.IsEnabled = false; T1Y.IsEnabled = false;
                LT1X.IsEnabled = false; LT1Y.IsEnabled = false;
                T1XY.Visibility = Visibility.Visible; T1XY.IsEnabled = true;
            }
            else if (Panel.GetZIndex(D2) == 1)
            {
                T2X.Visibility = Visibility.Hidden; T2Y.Visibility = Visibility.Hidden;
                LT2X.Visibility = Visibility.Hidden; LT2Y.Visibility = Visibility.Hidden;
                T2X.IsEnabled = false; T2Y.IsEnabled = false;
                LT2X.IsEnabled = false; LT2Y.IsEnabled = false;
                T2XY.Visibility = Visibility.Visible; T2XY.IsEnabled = true;
            }
            else if (Panel.GetZIndex(D3) == 1)
            {
                T3X.Visibility = Visibility.Hidden; T3Y.Visibility = Visibility.Hidden;
                LT3X.Visibility = Visibility.Hidden; LT3Y.Visibility = Visibility.Hidden;
                T3X.IsEnabled = false; T3Y.IsEnabled = false;
                LT3X.IsEnabled = false; LT3Y.IsEnabled = false;
                T3XY.Visibility = Visibility.Visible; T3XY.IsEnabled = true;
            }
            else if (Panel.GetZIndex(D4) == 1)
            {
                T4X.Visibility = Visibility.Hidden; T4Y.Visibility = Visibility.Hidden;
                LT4X.Visibility = Visibility.Hidden; LT4Y.Visibility = Visibility.Hidden;
                T4X.IsEnabled = false; T4Y.IsEnabled = false;
                LT4X.IsEnabled = false; LT4Y.IsEnabled = false;
                T4XY.Visibility = Visibility.Visible; T4XY.IsEnabled = true;
            }
            ApplyB.IsEnabled = true;
        }
        #endregion

        /// <summary>
        /// Leaves the press unhandled so it keeps routing to the text box and its other handlers.
        /// </summary>
        private void T1X_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = false;
        }
        #endregion

    }
}
