/*
 * Edits the 256-byte profile block at 256 * MainPage.Define.NowProfile inside a private copy of
 * the caller's profile array. The block holds five levels, each with a Y byte and an X byte shown
 * as (byte + 1) * 100, plus an active level, a polling-rate radio group and a LiftOFFSlider
 * reading. The constructor copies the data into a working buffer and an applied snapshot.
 * SwitchDPI and UpdateDPIUIValue then load the bytes into the controls, with windowisactive
 * suppressing write-back while the link toggle is flipped. User actions on DLEVELS, the D1–D5
 * grids, the sliders, the text boxes, LinkB2 and the rate radios change only the working buffer
 * and enable Apply. Apply sends changed bytes through MainPage.Functions.SetFeature; OK also
 * stores them in EEPROM.EEPROMAddress.ProfileData, and Cancel re-sends the stored values for
 * anything that changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace PritaTix.WindowControl.VENTUSXOP
{
    /// <summary>
    /// LevelSetting.xaml 的互動邏輯
    /// </summary>
    public partial class LevelSetting : Window
    {
        /// <summary>
        /// Working copy of the whole profile array that every control handler edits. Only the 256
        /// bytes starting at 256 * NowProfile are ever read or written here.
        /// </summary>
        private byte[] BProfileData;
        /// <summary>
        /// Snapshot of what the device last received from this dialog. It holds the initial data
        /// and is then updated byte by byte by Apply. OK and Cancel compare against it to find
        /// bytes that Apply sent but that are not stored yet.
        /// </summary>
        private byte[] BProfileRawData;
        /// <summary>
        /// Guard flag: while false, the slider, text box and link handlers skip writing into
        /// BProfileData or the sliders. UpdateDPIUIValue and D1_MouseLeftButtonUp clear it before
        /// toggling LinkB2 and raise it again before the final slider assignment. Window_Loaded
        /// sets it true.
        /// </summary>
        private Boolean windowisactive;

        #region PathUIString
        /// <summary>
        /// Hands the root grid's children to the shared MainPage.Functions.PathUIString routine.
        /// </summary>
        private void PathUIString()
        {
            MainPage.Functions.PathUIString(this.MainG.Children);
        }
        #endregion

        /// <summary>
        /// Data must hold at least 256 * (NowProfile + 1) bytes, or the profile reads in initData
        /// throw IndexOutOfRangeException.
        /// </summary>
        public LevelSetting(byte[] Data)
        {
            // InitializeComponent must come first, because MainG and every named control used by
            // PathUIString and initData are null until the XAML is loaded.
            InitializeComponent();
            PathUIString();
            this.initData(Data);
        }
        /// <summary>
        /// Last mouse position relative to the window, refreshed by Window_MouseMove and tested by
        /// the drag handler. It starts at (0,0), which lies inside the drag band.
        /// </summary>
        private Point WindowMouseXY = new Point(0, 0);
        /// <summary>
        /// White brush passed along with both Apply images to MainPage.LabelSet.BackGround.
        /// </summary>
        private SolidColorBrush Color1 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));

        #region menu
        /// <summary>
        /// Reads profile byte 6. Its high nibble is the level count, mapped to DLEVELS index count
        /// - 1. Its low nibble is the active level index, which raises the matching D grid.
        /// Example: 0x23 pads to "00100011", so D4 gets ZIndex 1 and DLEVELS gets index 1.
        /// </summary>
        private void SwitchDPI()
        {
            // Convert.ToString with base 2 drops leading zeros, so 5 gives "101". The loop pads it
            // to eight characters so the fixed Substring positions always address the same bits.
            string str = Convert.ToString(BProfileData[6 + 256 * MainPage.Define.NowProfile], 2);
            if (str.Length < 8)
            {
                int i = 0;
                while (str.Length < 8)
                {
                    str = "0" + str;
                    i++;
                }
            }
            // Low nibble; values above 4 match no case and leave the grid ZIndex values as they
            // were.
            string str2 = str.Substring(4, 4);
            switch (Convert.ToInt32(str2, 2))
            {
                // Exactly one level grid gets ZIndex 1. The slider, link and text box handlers
                // find the active level by looking for that value.
                case 0:
                    Panel.SetZIndex(D1, 1);
                    Panel.SetZIndex(D2, 0);
                    Panel.SetZIndex(D3, 0);
                    Panel.SetZIndex(D4, 0);
                    Panel.SetZIndex(D5, 0);
                    break;
                case 1:
                    Panel.SetZIndex(D1, 0);
                    Panel.SetZIndex(D2, 1);
                    Panel.SetZIndex(D3, 0);
                    Panel.SetZIndex(D5, 0);
                    Panel.SetZIndex(D4, 0);
                    break;
                case 2:
                    Panel.SetZIndex(D1, 0);
                    Panel.SetZIndex(D2, 0);
                    Panel.SetZIndex(D3, 1);
                    Panel.SetZIndex(D4, 0);
                    Panel.SetZIndex(D5, 0);
                    break;
                case 3:
                    Panel.SetZIndex(D1, 0);
                    Panel.SetZIndex(D2, 0);
                    Panel.SetZIndex(D3, 0);
                    Panel.SetZIndex(D4, 1);
                    Panel.SetZIndex(D5, 0);
                    break;
                case 4:
                    Panel.SetZIndex(D1, 0);
                    Panel.SetZIndex(D2, 0);
                    Panel.SetZIndex(D3, 0);
                    Panel.SetZIndex(D4, 0);
                    Panel.SetZIndex(D5, 1);
                    break;
            }
            // A high nibble of 0 or above 5 leaves DLEVELS unchanged. Setting SelectedIndex can
            // raise the list's selection-changed event, which rewrites byte 6.
            switch (Convert.ToInt32(str.Substring(0, 4), 2))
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
                case 5:
                    DLEVELS.SelectedIndex = 4;
                    break;
            }
            // Passes the active level index so the sliders load that level's bytes.
            UpdateDPIUIValue(Convert.ToByte(str2, 2));
        }
        /// <summary>
        /// Loads the dialog from Data: the levels via SwitchDPI, then the rate radio from byte 0
        /// and LiftOFFSlider from byte 2. WndProc also calls it, and that replaces both buffers, so
        /// any unapplied edits and the Apply snapshot are discarded.
        /// </summary>
        private void initData(byte[] Data)
        {
            // The data is copied element by element so that edits in this dialog never touch the
            // caller's array until OK. Cancel and OK compare against
            // EEPROM.EEPROMAddress.ProfileData and also against the Apply copy BProfileRawData.
            BProfileData = new byte[Data.Length];
            BProfileRawData = new byte[Data.Length];
            for (int i = 0; Data.Length > i; i++)
            {
                BProfileData[i] = Data[i];
                BProfileRawData[i] = Data[i];
            }
            // SwitchDPI must run after both buffers are filled, because it and UpdateDPIUIValue
            // read BProfileData.
            SwitchDPI();

            // Byte 0 is padded to eight binary digits in the same way as byte 6.
            String str = Convert.ToString(BProfileData[0 + 256 * MainPage.Define.NowProfile], 2);
            if (str.Length < 8)
            {
                int i = 0;
                while (str.Length < 8)
                {
                    str = "0" + str;
                    i++;
                }
            }
            // The low nibble of byte 0 uses one bit per radio: 1 checks P1000, 2 P500, 4 P250 and
            // 8 P125. The value 3, or any other value, leaves every radio as it was. P125_Checked
            // writes only while the window IsActive, so these checks do not alter the byte.
            switch (Convert.ToByte(str.Substring(4, 4), 2))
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
                case 3:
                    break;
            }

            // "X2" formats the byte as two hex digits, so character 1 is the low nibble. For
            // example, 0x4A gives "4A", then "A" = 10. Values below 7 pin the slider to its
            // Minimum.
            str = string.Format("{0:X2}", BProfileData[2 + 256 * MainPage.Define.NowProfile]);
            string str2 = str.Substring(1, 1);
            if ((Convert.ToInt16(str2, 16) < 7))
            {
                LiftOFFSlider.Value = (double)LiftOFFSlider.Minimum;
                return;
            }
            if ((Convert.ToInt16(str2, 16) > 15))
            {
                LiftOFFSlider.Value = (double)LiftOFFSlider.Maximum;
                return;
            }
            // A low nibble of 7 or more becomes the slider value itself, e.g. 10 for 0x4A.
            LiftOFFSlider.Value = (double)Convert.ToInt16(str2, 16);
        }
        /// <summary>
        /// Refreshes the text boxes of all five levels and loads level c (0–4) into the sliders.
        /// Level n (1–5) stores Y at offset 5 + 2n and X at 6 + 2n, so level 1 uses 7/8 and level 5
        /// uses 15/16. The link toggle and the slider layout follow whether that pair is equal.
        /// </summary>
        private void UpdateDPIUIValue(int c)
        {

            // Cleared first so the LinkB2 toggling below does not copy slider values into
            // BProfileData. The switch re-enables it just before the slider is assigned.
            windowisactive = false;
            string strlink = (this.LinkB2.Background as System.Windows.Media.ImageBrush).ImageSource.ToString();
            // Equal X and Y bytes show the single combined box T1XY; different bytes show separate
            // T1X/T1Y boxes and their labels. The same test repeats for levels 2 to 5.
            if (BProfileData[7 + 256 * MainPage.Define.NowProfile] == BProfileData[8 + 256 * MainPage.Define.NowProfile])
            {
                this.T1X.Visibility = Visibility.Hidden;
                this.T1Y.Visibility = Visibility.Hidden;
                this.LT1X.Visibility = Visibility.Hidden;
                this.LT1Y.Visibility = Visibility.Hidden;
                this.T1X.IsEnabled = false;
                this.T1Y.IsEnabled = false;
                this.LT1X.IsEnabled = false;
                this.LT1Y.IsEnabled = false;
                this.T1XY.Visibility = Visibility.Visible;
                this.T1XY.IsEnabled = true;
            }
            else
            {
                this.T1X.Visibility = Visibility.Visible;
                this.T1Y.Visibility = Visibility.Visible;
                this.LT1X.Visibility = Visibility.Visible;
                this.LT1Y.Visibility = Visibility.Visible;
                this.T1X.IsEnabled = true;
                this.T1Y.IsEnabled = true;
                this.LT1X.IsEnabled = true;
                this.LT1Y.IsEnabled = true;
                this.T1XY.Visibility = Visibility.Hidden;
                this.T1XY.IsEnabled = false;
            }
            // Level 2 pair: offset 9 is Y and offset 10 is X.
            if (BProfileData[9 + 256 * MainPage.Define.NowProfile] == BProfileData[10 + 256 * MainPage.Define.NowProfile])
            {
                this.T2X.Visibility = Visibility.Hidden;
                this.T2Y.Visibility = Visibility.Hidden;
                this.LT2X.Visibility = Visibility.Hidden;
                this.LT2Y.Visibility = Visibility.Hidden;
                this.T2X.IsEnabled = false;
                this.T2Y.IsEnabled = false;
                this.LT2X.IsEnabled = false;
                this.LT2Y.IsEnabled = false;
                this.T2XY.Visibility = Visibility.Visible;
                this.T2XY.IsEnabled = true;
            }
            else
            {
                this.T2X.Visibility = Visibility.Visible;
                this.T2Y.Visibility = Visibility.Visible;
                this.LT2X.Visibility = Visibility.Visible;
                this.LT2Y.Visibility = Visibility.Visible;
                this.T2X.IsEnabled = true;
                this.T2Y.IsEnabled = true;
                this.LT2X.IsEnabled = true;
                this.LT2Y.IsEnabled = true;
                this.T2XY.Visibility = Visibility.Hidden;
                this.T2XY.IsEnabled = false;
            }
            if (BProfileData[11 + 256 * MainPage.Define.NowProfile] == BProfileData[12 + 256 * MainPage.Define.NowProfile])
            {
                this.T3X.Visibility = Visibility.Hidden;
                this.T3Y.Visibility = Visibility.Hidden;
                this.LT3X.Visibility = Visibility.Hidden;
                this.LT3Y.Visibility = Visibility.Hidden;
                this.T3X.IsEnabled = false;
                this.T3Y.IsEnabled = false;
                this.LT3X.IsEnabled = false;
                this.LT3Y.IsEnabled = false;
                this.T3XY.Visibility = Visibility.Visible;
                this.T3XY.IsEnabled = true;
            }
            else
            {
                this.T3X.Visibility = Visibility.Visible;
                this.T3Y.Visibility = Visibility.Visible;
                this.LT3X.Visibility = Visibility.Visible;
                this.LT3Y.Visibility = Visibility.Visible;
                this.T3X.IsEnabled = true;
                this.T3Y.IsEnabled = true;
                this.LT3X.IsEnabled = true;
                this.LT3Y.IsEnabled = true;
                this.T3XY.Visibility = Visibility.Hidden;
                this.T3XY.IsEnabled = false;
            }
            if (BProfileData[13 + 256 * MainPage.Define.NowProfile] == BProfileData[14 + 256 * MainPage.Define.NowProfile])
            {
                this.T4X.Visibility = Visibility.Hidden;
                this.T4Y.Visibility = Visibility.Hidden;
                this.LT4X.Visibility = Visibility.Hidden;
                this.LT4Y.Visibility = Visibility.Hidden;
                this.T4X.IsEnabled = false;
                this.T4Y.IsEnabled = false;
                this.LT4X.IsEnabled = false;
                this.LT4Y.IsEnabled = false;
                this.T4XY.Visibility = Visibility.Visible;
                this.T4XY.IsEnabled = true;
            }
            else
            {
                this.T4X.Visibility = Visibility.Visible;
                this.T4Y.Visibility = Visibility.Visible;
                this.LT4X.Visibility = Visibility.Visible;
                this.LT4Y.Visibility = Visibility.Visible;
                this.T4X.IsEnabled = true;
                this.T4Y.IsEnabled = true;
                this.LT4X.IsEnabled = true;
                this.LT4Y.IsEnabled = true;
                this.T4XY.Visibility = Visibility.Hidden;
                this.T4XY.IsEnabled = false;
            }

            if (BProfileData[15 + 256 * MainPage.Define.NowProfile] == BProfileData[16 + 256 * MainPage.Define.NowProfile])
            {
                this.T5X.Visibility = Visibility.Hidden;
                this.T5Y.Visibility = Visibility.Hidden;
                this.LT5X.Visibility = Visibility.Hidden;
                this.LT5Y.Visibility = Visibility.Hidden;
                this.T5X.IsEnabled = false;
                this.T5Y.IsEnabled = false;
                this.LT5X.IsEnabled = false;
                this.LT5Y.IsEnabled = false;
                this.T5XY.Visibility = Visibility.Visible;
                this.T5XY.IsEnabled = true;
            }
            else
            {
                this.T5X.Visibility = Visibility.Visible;
                this.T5Y.Visibility = Visibility.Visible;
                this.LT5X.Visibility = Visibility.Visible;
                this.LT5Y.Visibility = Visibility.Visible;
                this.T5X.IsEnabled = true;
                this.T5Y.IsEnabled = true;
                this.LT5X.IsEnabled = true;
                this.LT5Y.IsEnabled = true;
                this.T5XY.Visibility = Visibility.Hidden;
                this.T5XY.IsEnabled = false;
            }

            // The displayed value is (byte + 1) * 100, so byte 15 shows 1600 and byte 0 shows 100.
            // All three boxes of a level are filled, so whichever one is visible is current.
            this.T1Y.Text = ((BProfileData[7 + 256 * MainPage.Define.NowProfile] + 1) * 100).ToString();
            this.T1X.Text = ((BProfileData[8 + 256 * MainPage.Define.NowProfile] + 1) * 100).ToString();
            this.T1XY.Text = ((BProfileData[7 + 256 * MainPage.Define.NowProfile] + 1) * 100).ToString();

            this.T2Y.Text = ((BProfileData[9 + 256 * MainPage.Define.NowProfile] + 1) * 100).ToString();
            this.T2X.Text = ((BProfileData[10 + 256 * MainPage.Define.NowProfile] + 1) * 100).ToString();
            this.T2XY.Text = ((BProfileData[9 + 256 * MainPage.Define.NowProfile] + 1) * 100).ToString();

            this.T3Y.Text = ((BProfileData[11 + 256 * MainPage.Define.NowProfile] + 1) * 100).ToString();
            this.T3X.Text = ((BProfileData[12 + 256 * MainPage.Define.NowProfile] + 1) * 100).ToString();
            this.T3XY.Text = ((BProfileData[11 + 256 * MainPage.Define.NowProfile] + 1) * 100).ToString();

            this.T4Y.Text = ((BProfileData[13 + 256 * MainPage.Define.NowProfile] + 1) * 100).ToString();
            this.T4X.Text = ((BProfileData[14 + 256 * MainPage.Define.NowProfile] + 1) * 100).ToString();
            this.T4XY.Text = ((BProfileData[13 + 256 * MainPage.Define.NowProfile] + 1) * 100).ToString();

            this.T5Y.Text = ((BProfileData[15 + 256 * MainPage.Define.NowProfile] + 1) * 100).ToString();
            this.T5X.Text = ((BProfileData[16 + 256 * MainPage.Define.NowProfile] + 1) * 100).ToString();
            this.T5XY.Text = ((BProfileData[15 + 256 * MainPage.Define.NowProfile] + 1) * 100).ToString();
            // A value of c outside 0–4 skips this switch. That leaves windowisactive false and the
            // sliders untouched.
            switch (c)
            {
                case 0:
                    // Linked case: a toggle raises Unchecked only when its state changes, so
                    // setting true and then false guarantees an Unchecked transition.
                    // windowisactive is raised after the toggle, so only the slider assignment
                    // writes back, storing the same byte into both offsets.
                    if (this.BProfileData[7 + 256 * MainPage.Define.NowProfile] == this.BProfileData[8 + 256 * MainPage.Define.NowProfile])
                    {
                        this.LinkB2.IsChecked = true;
                        this.LinkB2.IsChecked = false;
                        windowisactive = true;
                        this.SenSlider.Value = this.BProfileData[8 + 256 * MainPage.Define.NowProfile];
                    }
                    else
                    {
                        // Split case: the X/Y slider grid is shown, then false and then true
                        // guarantees a Checked transition. windowisactive is still false at that
                        // point, so no slider copying happens before Y and X are loaded.
                        this.SenSliderGrid.Visibility = Visibility.Visible;
                        this.SenSlider.Visibility = Visibility.Hidden;
                        this.XY.Visibility = Visibility.Hidden;
                        this.LinkB2.IsChecked = false;
                        this.LinkB2.IsChecked = true;
                        windowisactive = true;
                        this.SenSliderY.Value = this.BProfileData[7 + 256 * MainPage.Define.NowProfile];
                        this.SenSliderX.Value = this.BProfileData[8 + 256 * MainPage.Define.NowProfile];
                    }
                    break;
                case 1:
                    if (this.BProfileData[9 + 256 * MainPage.Define.NowProfile] == this.BProfileData[10 + 256 * MainPage.Define.NowProfile])
                    {
                        this.LinkB2.IsChecked = true;
                        this.LinkB2.IsChecked = false;
                        windowisactive = true;
                        this.SenSlider.Value = this.BProfileData[10 + 256 * MainPage.Define.NowProfile];
                    }
                    else
                    {
                        this.SenSliderGrid.Visibility = Visibility.Visible;
                        this.SenSlider.Visibility = Visibility.Hidden;
                        this.XY.Visibility = Visibility.Hidden;
                        this.LinkB2.IsChecked = false;
                        this.LinkB2.IsChecked = true;
                        windowisactive = true;
                        this.SenSliderY.Value = this.BProfileData[9 + 256 * MainPage.Define.NowProfile];
                        this.SenSliderX.Value = this.BProfileData[10 + 256 * MainPage.Define.NowProfile];
                    }
                    break;
                case 2:
                    if (this.BProfileData[11 + 256 * MainPage.Define.NowProfile] == this.BProfileData[12 + 256 * MainPage.Define.NowProfile])
                    {
                        this.LinkB2.IsChecked = true;
                        this.LinkB2.IsChecked = false;
                        windowisactive = true;
                        this.SenSlider.Value = this.BProfileData[12 + 256 * MainPage.Define.NowProfile];
                    }
                    else
                    {
                        this.SenSliderGrid.Visibility = Visibility.Visible;
                        this.SenSlider.Visibility = Visibility.Hidden;
                        this.XY.Visibility = Visibility.Hidden;
                        this.LinkB2.IsChecked = false;
                        this.LinkB2.IsChecked = true;
                        windowisactive = true;
                        this.SenSliderY.Value = this.BProfileData[11 + 256 * MainPage.Define.NowProfile];
                        this.SenSliderX.Value = this.BProfileData[12 + 256 * MainPage.Define.NowProfile];
                    }
                    break;
                case 3:
                    if (this.BProfileData[13 + 256 * MainPage.Define.NowProfile] == this.BProfileData[14 + 256 * MainPage.Define.NowProfile])
                    {
                        this.LinkB2.IsChecked = true;
                        this.LinkB2.IsChecked = false;
                        windowisactive = true;
                        this.SenSlider.Value = this.BProfileData[14 + 256 * MainPage.Define.NowProfile];
                    }
                    else
                    {
                        this.SenSliderGrid.Visibility = Visibility.Visible;
                        this.SenSlider.Visibility = Visibility.Hidden;
                        this.XY.Visibility = Visibility.Hidden;
                        this.LinkB2.IsChecked = false;
                        this.LinkB2.IsChecked = true;
                        windowisactive = true;
                        this.SenSliderY.Value = this.BProfileData[13 + 256 * MainPage.Define.NowProfile];
                        this.SenSliderX.Value = this.BProfileData[14 + 256 * MainPage.Define.NowProfile];
                    }
                    break;
                case 4:
                    if (this.BProfileData[15 + 256 * MainPage.Define.NowProfile] == this.BProfileData[16 + 256 * MainPage.Define.NowProfile])
                    {
                        this.LinkB2.IsChecked = true;
                        this.LinkB2.IsChecked = false;
                        windowisactive = true;
                        this.SenSlider.Value = this.BProfileData[16 + 256 * MainPage.Define.NowProfile];
                    }
                    else
                    {
                        this.SenSliderGrid.Visibility = Visibility.Visible;
                        this.SenSlider.Visibility = Visibility.Hidden;
                        this.XY.Visibility = Visibility.Hidden;
                        this.LinkB2.IsChecked = false;
                        this.LinkB2.IsChecked = true;
                        windowisactive = true;
                        this.SenSliderY.Value = this.BProfileData[15 + 256 * MainPage.Define.NowProfile];
                        this.SenSliderX.Value = this.BProfileData[16 + 256 * MainPage.Define.NowProfile];
                    }
                    break;
            }
        }

        #endregion
        #region Window
        //訊息接收
        #region WndProc
        IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Only message 255 is inspected; every other message passes through untouched.
            switch (Msg)
            {
                case 255:
                    int intWparam = (int)wParam;
                    // On either wParam value the dialog reloads the stored profile data under a
                    // wait cursor. This replaces both the working edits and the Apply snapshot.
                    if ((intWparam == 41475)
                   || (intWparam == 41731))
                    {
                        this.Cursor = System.Windows.Input.Cursors.Wait;
                        initData(EEPROM.EEPROMAddress.ProfileData);
                        this.Cursor = null;
                    }
                    break;
            }
            // handled is never set, so every message still reaches default processing.
            return IntPtr.Zero;
        }

        #endregion

        #region Window_Loaded
        /// <summary>
        /// The hook is attached here rather than in the constructor, because HwndSource.FromHwnd
        /// needs the window handle, which exists once the window is loaded.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var helper = new System.Windows.Interop.WindowInteropHelper(this);
            var source = System.Windows.Interop.HwndSource.FromHwnd(helper.Handle);
            source.AddHook(WndProc);
            // Turns on the handlers' write-back now that initialization is done.
            windowisactive = true;
            // Disabled last, because slider writes during initData can enable Apply before the
            // window loads.
            this.ApplyB.IsEnabled = false;
            return;
        }
        #endregion
        /// <summary>
        /// DragMove runs only when the last tracked mouse point lies in the top band, 545 wide and
        /// 33 high. DragMove throws InvalidOperationException when the left button is no longer
        /// down, and that case is swallowed.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if ((this.WindowMouseXY.X < 545) && (this.WindowMouseXY.Y < 33))
                {
                    base.DragMove();
                }
            }
            catch (InvalidOperationException) { }
        }


        /// <summary>
        /// Keeps WindowMouseXY current for the drag test.
        /// </summary>
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            this.WindowMouseXY = Mouse.GetPosition(this);
        }
        #endregion


        /// <summary>
        /// Hovering shows the ON image on the Apply label. sender must be a Label, or the cast
        /// throws.
        /// </summary>
        private void ApplyB_MouseEnter(object sender, MouseEventArgs e)
        {

            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), Color1);

        }

        /// <summary>
        /// Restores the OFF image when the pointer leaves.
        /// </summary>
        private void ApplyB_MouseLeave(object sender, MouseEventArgs e)
        {

            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), Color1);

        }

        /// <summary>
        /// Marks the press handled so it does not bubble on, unhandled, to the window's drag
        /// handler.
        /// </summary>
        private void ApplyB_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Reverts the current profile on the device and in the working copy. A byte is re-sent
        /// when either the working copy or the Apply snapshot differs from
        /// EEPROM.EEPROMAddress.ProfileData, which also undoes bytes already sent by Apply. The
        /// stored array itself is left unchanged.
        /// </summary>
        private void CancelB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            for (int i = 0; 256 > i; i++)
            {
                if ((BProfileData[i + 256 * MainPage.Define.NowProfile] != EEPROM.EEPROMAddress.ProfileData[i + 256 * MainPage.Define.NowProfile])
                    || (BProfileRawData[i + 256 * MainPage.Define.NowProfile] != EEPROM.EEPROMAddress.ProfileData[i + 256 * MainPage.Define.NowProfile]))
                {
                    BProfileData[i + 256 * MainPage.Define.NowProfile] = EEPROM.EEPROMAddress.ProfileData[i + 256 * MainPage.Define.NowProfile];
                    // The feature report carries the offset within the profile, not the absolute
                    // index, followed by the restored value. The offset is 0–255, so the byte cast
                    // never truncates it.
                    MainPage.Functions.SetFeature(new byte[] { 0, 0xC4, 0x0F, 0x00, (byte)(i), (byte)BProfileData[i + 256 * MainPage.Define.NowProfile] }, MainPage.Define.MouseDevice, 9);
                }
            }
            // Setting DialogResult closes a window shown with ShowDialog and returns false to the
            // caller.
            this.DialogResult = false;
        }

        /// <summary>
        /// Commits the current profile. Any byte that differs from the stored data or from the
        /// Apply snapshot is copied into EEPROM.EEPROMAddress.ProfileData and sent to the device.
        /// Bytes sent by Apply still differ from the stored array, so they get stored here too.
        /// </summary>
        private void OKB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            for (int i = 0; 256 > i; i++)
            {
                if ((BProfileData[i + 256 * MainPage.Define.NowProfile] != EEPROM.EEPROMAddress.ProfileData[i + 256 * MainPage.Define.NowProfile])
                    || (BProfileData[i + 256 * MainPage.Define.NowProfile] != BProfileRawData[i + 256 * MainPage.Define.NowProfile]))
                {
                    EEPROM.EEPROMAddress.ProfileData[i + 256 * MainPage.Define.NowProfile] = BProfileData[i + 256 * MainPage.Define.NowProfile];
                    MainPage.Functions.SetFeature(new byte[] { 0, 0xC4, 0x0F, 0x00, (byte)(i), (byte)BProfileData[i + 256 * MainPage.Define.NowProfile] }, MainPage.Define.MouseDevice, 9);
                }
            }
            // Closes the dialog with a true result.
            this.DialogResult = true;
        }


        /// <summary>
        /// Sends only the bytes changed since the last Apply, or since loading, and records them in
        /// the snapshot. EEPROM.EEPROMAddress.ProfileData is not touched, so Cancel can still
        /// revert them.
        /// </summary>
        private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            for (int i = 0; 256 > i; i++)
            {
                // The per-byte comparison with the snapshot means unchanged bytes generate no
                // report.
                if (BProfileData[i + 256 * MainPage.Define.NowProfile] != BProfileRawData[i + 256 * MainPage.Define.NowProfile])
                {
                    BProfileRawData[i + 256 * MainPage.Define.NowProfile] = BProfileData[i + 256 * MainPage.Define.NowProfile];
                    MainPage.Functions.SetFeature(new byte[] { 0, 0xC4, 0x0F, 0x00, (byte)(i), (byte)BProfileData[i + 256 * MainPage.Define.NowProfile] }, MainPage.Define.MouseDevice, 9);
                }
            }
            // Stays disabled until the next edit enables it again.
            this.ApplyB.IsEnabled = false;
        }
        #region DLIDT
        /// <summary>
        /// Rewrites byte 6 with the chosen level count (index + 1) in the high nibble. If the
        /// active level no longer exists, it drops to the highest remaining level. Example: byte
        /// 0x53 (active index 3) with index 1 chosen: 3 &gt; 1, so D2 is raised, str3 becomes
        /// "0001" and the byte becomes "00100001" = 0x21.
        /// </summary>
        private void DLEVELS_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Padded like in SwitchDPI, so str3 is the active-level nibble.
            String str = Convert.ToString(BProfileData[(256 * MainPage.Define.NowProfile) + 6], 2);
            String str3 = null;
            if (str.Length < 8)
            {
                int i = 0;
                while (str.Length < 8)
                {
                    str = "0" + str;
                    i++;
                }
            }
            str3 = str.Substring(4, 4);
            // Each case shows D1 up to the chosen count and hides the remaining grids.
            switch (this.DLEVELS.SelectedIndex)
            {
                case 0:
                    // Example for index 0: any active index above 0 is clamped to 0 and D1 is
                    // raised; an index of 0 is kept.
                    if (Convert.ToInt16(str3, 2) > 0)
                    {
                        Panel.SetZIndex(D1, 1);
                        Panel.SetZIndex(D2, 0);
                        Panel.SetZIndex(D3, 0);
                        Panel.SetZIndex(D4, 0);
                        Panel.SetZIndex(D5, 0);
                        str3 = "0000";
                    }
                    str = "0001" + str3;
                    this.BProfileData[(256 * MainPage.Define.NowProfile) + 6] = Convert.ToByte(str, 2);
                    this.D1.Visibility = Visibility.Visible;
                    this.D2.Visibility = Visibility.Hidden;
                    this.D3.Visibility = Visibility.Hidden;
                    this.D4.Visibility = Visibility.Hidden;
                    this.D5.Visibility = Visibility.Hidden;
                    break;
                case 1:
                    if (Convert.ToInt16(str3, 2) > 1)
                    {
                        Panel.SetZIndex(D1, 0);
                        Panel.SetZIndex(D2, 1);
                        Panel.SetZIndex(D3, 0);
                        Panel.SetZIndex(D4, 0);
                        Panel.SetZIndex(D5, 0);
                        str3 = "0001";
                    }
                    str = "0010" + str3;
                    this.BProfileData[(256 * MainPage.Define.NowProfile) + 6] = Convert.ToByte(str, 2);
                    this.D1.Visibility = Visibility.Visible;
                    this.D2.Visibility = Visibility.Visible;
                    this.D3.Visibility = Visibility.Hidden;
                    this.D4.Visibility = Visibility.Hidden;
                    this.D5.Visibility = Visibility.Hidden;
                    break;
                case 2:
                    if (Convert.ToInt16(str3, 2) > 2)
                    {
                        Panel.SetZIndex(D1, 0);
                        Panel.SetZIndex(D2, 0);
                        Panel.SetZIndex(D3, 1);
                        Panel.SetZIndex(D4, 0);
                        Panel.SetZIndex(D5, 0);
                        str3 = "0010";
                    }
                    str = "0011" + str3;
                    this.BProfileData[(256 * MainPage.Define.NowProfile) + 6] = Convert.ToByte(str, 2);
                    this.D1.Visibility = Visibility.Visible;
                    this.D2.Visibility = Visibility.Visible;
                    this.D3.Visibility = Visibility.Visible;
                    this.D4.Visibility = Visibility.Hidden;
                    this.D5.Visibility = Visibility.Hidden;
                    break;
                case 3:
                    if (Convert.ToInt16(str3, 2) > 3)
                    {
                        Panel.SetZIndex(D1, 0);
                        Panel.SetZIndex(D2, 0);
                        Panel.SetZIndex(D3, 0);
                        Panel.SetZIndex(D4, 1);
                        Panel.SetZIndex(D5, 0);
                        str3 = "0011";
                    }
                    str = "0100" + str3;
                    this.BProfileData[(256 * MainPage.Define.NowProfile) + 6] = Convert.ToByte(str, 2);
                    this.D1.Visibility = Visibility.Visible;
                    this.D2.Visibility = Visibility.Visible;
                    this.D3.Visibility = Visibility.Visible;
                    this.D4.Visibility = Visibility.Visible;
                    this.D5.Visibility = Visibility.Hidden;
                    break;
                case 4:
                    if (Convert.ToInt16(str3, 2) > 4)
                    {
                        Panel.SetZIndex(D1, 0);
                        Panel.SetZIndex(D2, 0);
                        Panel.SetZIndex(D3, 0);
                        Panel.SetZIndex(D4, 0);
                        Panel.SetZIndex(D5, 1);
                        str3 = "0100";
                    }
                    str = "0101" + str3;
                    this.BProfileData[(256 * MainPage.Define.NowProfile) + 6] = Convert.ToByte(str, 2);
                    this.D1.Visibility = Visibility.Visible;
                    this.D2.Visibility = Visibility.Visible;
                    this.D3.Visibility = Visibility.Visible;
                    this.D4.Visibility = Visibility.Visible;
                    this.D5.Visibility = Visibility.Visible;
                    break;
                // No selection (index -1), or any index above 4, writes nothing but still
                // refreshes the sliders for the current active level.
                default:
                    break;
            }
            // str3 holds the active index, clamped if the level count shrank.
            UpdateDPIUIValue(Convert.ToByte(str3, 2));
            // Apply is enabled even when the byte did not change.
            this.ApplyB.IsEnabled = true;
            return;
        }

        /// <summary>
        /// Stops the press from bubbling to the window, so clicking a level grid does not start
        /// DragMove.
        /// </summary>
        private void D1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Shared click handler for all five level grids, also called by the T?X preview handlers
        /// with the matching grid. sender must be a Grid; a name other than D1–D5 changes nothing
        /// except enabling Apply.
        /// </summary>
        private void D1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Cleared so the link toggles below do not copy slider values into the newly selected
            // level.
            this.windowisactive = false;
            string slink = (this.LinkB2.Background as System.Windows.Media.ImageBrush).ImageSource.ToString();
            String str = Convert.ToString(BProfileData[256 * MainPage.Define.NowProfile + 6], 2);
            if (str.Length < 8)
            {
                int i = 0;
                while (str.Length < 8)
                {
                    str = "0" + str;
                    i++;
                }
            }
            if (((Grid)sender).Name == "D1")
            {
                // Keeps the top five bits of byte 6 and writes the level index into the low three
                // bits. Example: "01010011" with D1 gives "01010" + "000" = 0x50, and with D2 it
                // gives 0x51.
                this.BProfileData[256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(str.Substring(0, 5) + "000", 2);
                Panel.SetZIndex(D1, 1);
                Panel.SetZIndex(D2, 0);
                Panel.SetZIndex(D3, 0);
                Panel.SetZIndex(D4, 0);
                Panel.SetZIndex(D5, 0);
                // Same loading sequence as in UpdateDPIUIValue: linked pairs pass through
                // Unchecked, split pairs through Checked, and windowisactive comes back on before
                // the slider values are assigned.
                if (this.BProfileData[7 + 256 * MainPage.Define.NowProfile] == this.BProfileData[8 + 256 * MainPage.Define.NowProfile])
                {
                    this.LinkB2.IsChecked = true;
                    this.LinkB2.IsChecked = false;
                    windowisactive = true;
                    this.SenSlider.Value = this.BProfileData[7 + 256 * MainPage.Define.NowProfile];
                }
                else
                {
                    this.SenSliderGrid.Visibility = Visibility.Visible;
                    this.SenSlider.Visibility = Visibility.Hidden;
                    this.XY.Visibility = Visibility.Hidden;
                    this.LinkB2.IsChecked = false;
                    this.LinkB2.IsChecked = true;
                    windowisactive = true;
                    this.SenSliderX.Value = this.BProfileData[8 + 256 * MainPage.Define.NowProfile];
                    this.SenSliderY.Value = this.BProfileData[7 + 256 * MainPage.Define.NowProfile];
                }
            }
            else if (((Grid)sender).Name == "D2")
            {
                this.BProfileData[256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(str.Substring(0, 5) + "001", 2);
                Panel.SetZIndex(D1, 0);
                Panel.SetZIndex(D2, 1);
                Panel.SetZIndex(D3, 0);
                Panel.SetZIndex(D4, 0);
                Panel.SetZIndex(D5, 0);
                if (BProfileData[9 + 256 * MainPage.Define.NowProfile] == BProfileData[10 + 256 * MainPage.Define.NowProfile])
                {
                    this.LinkB2.IsChecked = true;
                    this.LinkB2.IsChecked = false;
                    windowisactive = true;
                    this.SenSlider.Value = this.BProfileData[9 + 256 * MainPage.Define.NowProfile];
                }
                else
                {
                    this.SenSliderGrid.Visibility = Visibility.Visible;
                    this.SenSlider.Visibility = Visibility.Hidden;
                    this.XY.Visibility = Visibility.Hidden;
                    this.LinkB2.IsChecked = false;
                    this.LinkB2.IsChecked = true;
                    windowisactive = true;
                    this.SenSliderX.Value = this.BProfileData[10 + 256 * MainPage.Define.NowProfile];
                    this.SenSliderY.Value = this.BProfileData[9 + 256 * MainPage.Define.NowProfile];
                }
            }
            else if (((Grid)sender).Name == "D3")
            {
                this.BProfileData[256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(str.Substring(0, 5) + "010", 2);
                Panel.SetZIndex(D1, 0);
                Panel.SetZIndex(D2, 0);
                Panel.SetZIndex(D3, 1);
                Panel.SetZIndex(D4, 0);
                Panel.SetZIndex(D5, 0);
                if (BProfileData[11 + 256 * MainPage.Define.NowProfile] == BProfileData[12 + 256 * MainPage.Define.NowProfile])
                {
                    this.LinkB2.IsChecked = true;
                    this.LinkB2.IsChecked = false;
                    windowisactive = true;
                    this.SenSlider.Value = this.BProfileData[11 + 256 * MainPage.Define.NowProfile];
                }
                else
                {
                    this.SenSliderGrid.Visibility = Visibility.Visible;
                    this.SenSlider.Visibility = Visibility.Hidden;
                    this.XY.Visibility = Visibility.Hidden;
                    this.LinkB2.IsChecked = false;
                    this.LinkB2.IsChecked = true;
                    windowisactive = true;
                    this.SenSliderX.Value = this.BProfileData[12 + 256 * MainPage.Define.NowProfile];
                    this.SenSliderY.Value = this.BProfileData[11 + 256 * MainPage.Define.NowProfile];
                }
            }
            else if (((Grid)sender).Name == "D4")
            {
                this.BProfileData[256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(str.Substring(0, 5) + "011", 2);
                Panel.SetZIndex(D1, 0);
                Panel.SetZIndex(D2, 0);
                Panel.SetZIndex(D3, 0);
                Panel.SetZIndex(D4, 1);
                Panel.SetZIndex(D5, 0);
                if (BProfileData[13 + 256 * MainPage.Define.NowProfile] == BProfileData[14 + 256 * MainPage.Define.NowProfile])
                {
                    this.LinkB2.IsChecked = true;
                    this.LinkB2.IsChecked = false;
                    windowisactive = true;
                    this.SenSlider.Value = this.BProfileData[13 + 256 * MainPage.Define.NowProfile];
                }
                else
                {
                    this.SenSliderGrid.Visibility = Visibility.Visible;
                    this.SenSlider.Visibility = Visibility.Hidden;
                    this.XY.Visibility = Visibility.Hidden;
                    this.LinkB2.IsChecked = false;
                    this.LinkB2.IsChecked = true;
                    windowisactive = true;
                    this.SenSliderX.Value = this.BProfileData[14 + 256 * MainPage.Define.NowProfile];
                    this.SenSliderY.Value = this.BProfileData[13 + 256 * MainPage.Define.NowProfile];
                }
            }

            else if (((Grid)sender).Name == "D5")
            {
                this.BProfileData[256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(str.Substring(0, 5) + "100", 2);
                Panel.SetZIndex(D1, 0);
                Panel.SetZIndex(D2, 0);
                Panel.SetZIndex(D3, 0);
                Panel.SetZIndex(D4, 0);
                Panel.SetZIndex(D5, 1);
                if (BProfileData[15 + 256 * MainPage.Define.NowProfile] == BProfileData[16 + 256 * MainPage.Define.NowProfile])
                {
                    this.LinkB2.IsChecked = true;
                    this.LinkB2.IsChecked = false;
                    windowisactive = true;
                    this.SenSlider.Value = this.BProfileData[15 + 256 * MainPage.Define.NowProfile];
                }
                else
                {
                    this.SenSliderGrid.Visibility = Visibility.Visible;
                    this.SenSlider.Visibility = Visibility.Hidden;
                    this.XY.Visibility = Visibility.Hidden;
                    this.LinkB2.IsChecked = false;
                    this.LinkB2.IsChecked = true;
                    windowisactive = true;
                    this.SenSliderX.Value = this.BProfileData[16 + 256 * MainPage.Define.NowProfile];
                    this.SenSliderY.Value = this.BProfileData[15 + 256 * MainPage.Define.NowProfile];
                }
            }
            this.ApplyB.IsEnabled = true;
        }
        #endregion
        #region X Y XY Sens
        /// <summary>
        /// Writes a slider's value into the level whose grid has ZIndex 1. SenSliderX writes the X
        /// byte, SenSliderY the Y byte and SenSlider both, and each refreshes its label and the
        /// level's text box. Nothing happens while windowisactive is false.
        /// </summary>
        private void SenSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (windowisactive)
            {
                // Runs only once the X, Y and XY labels exist. The value is first rounded in
                // place; when that changes it, this handler runs again with the whole number.
                if ((X != null) && (Y != null) && (XY != null))
                {
                    ((Slider)sender).Value = Convert.ToInt32(((Slider)sender).Value);
                    byte ucsen1;
                    if (((Slider)sender).Name == "SenSliderX")
                    {
                        ucsen1 = (byte)(int)((Slider)sender).Value;
                        // The label follows the thumb with a left margin of 11 + (value - 1) *
                        // 2.75, so value 15 gives 49.5. Its content is (value + 1) * 100.
                        X.Margin = new Thickness((5 + 6) + (((Slider)sender).Value - 1) * 2.75, 4, 0, 0);
                        X.Content = (ucsen1 + 1) * 100;
                        // If no grid has ZIndex 1, only the label changes.
                        if (Panel.GetZIndex(this.D1) == 1)
                        {
                            this.BProfileData[8 + 256 * MainPage.Define.NowProfile] = ucsen1;
                            // When the box's text handler runs, it maps 1600 back to 1600 / 100 -
                            // 1 = 15, the same slider value, so the round trip stops there.
                            T1X.Text = X.Content.ToString();
                        }
                        else if (Panel.GetZIndex(this.D2) == 1)
                        {
                            this.BProfileData[10 + 256 * MainPage.Define.NowProfile] = ucsen1;
                            T2X.Text = X.Content.ToString();
                        }
                        else if (Panel.GetZIndex(this.D3) == 1)
                        {
                            this.BProfileData[12 + 256 * MainPage.Define.NowProfile] = ucsen1;
                            T3X.Text = X.Content.ToString();
                        }
                        else if (Panel.GetZIndex(this.D4) == 1)
                        {
                            this.BProfileData[14 + 256 * MainPage.Define.NowProfile] = ucsen1;
                            T4X.Text = X.Content.ToString();
                        }
                        else if (Panel.GetZIndex(this.D5) == 1)
                        {
                            this.BProfileData[16 + 256 * MainPage.Define.NowProfile] = ucsen1;
                            T5X.Text = X.Content.ToString();
                        }
                    }
                    else if (((Slider)sender).Name == "SenSliderY")
                    {
                        ucsen1 = (byte)(int)((Slider)sender).Value;
                        // The Y label sits on a row 33 down and uses the same horizontal formula
                        // as X.
                        Y.Margin = new Thickness((5 + 6) + (((Slider)sender).Value - 1) * 2.75, 33, 0, 0);
                        Y.Content = (ucsen1 + 1) * 100;
                        if (Panel.GetZIndex(this.D1) == 1)
                        {
                            this.T1Y.Text = Y.Content.ToString();
                            this.BProfileData[7 + 256 * MainPage.Define.NowProfile] = ucsen1;
                        }
                        else if (Panel.GetZIndex(this.D2) == 1)
                        {
                            this.BProfileData[9 + 256 * MainPage.Define.NowProfile] = ucsen1;
                            T2Y.Text = Y.Content.ToString();
                        }
                        else if (Panel.GetZIndex(this.D3) == 1)
                        {
                            this.BProfileData[11 + 256 * MainPage.Define.NowProfile] = ucsen1;
                            T3Y.Text = Y.Content.ToString();
                        }
                        else if (Panel.GetZIndex(this.D4) == 1)
                        {
                            this.BProfileData[13 + 256 * MainPage.Define.NowProfile] = ucsen1;
                            T4Y.Text = Y.Content.ToString();
                        }
                        else if (Panel.GetZIndex(this.D5) == 1)
                        {
                            this.BProfileData[15 + 256 * MainPage.Define.NowProfile] = ucsen1;
                            T5Y.Text = Y.Content.ToString();
                        }
                    }
                    else if (((Slider)sender).Name == "SenSlider")
                    {
                        ucsen1 = (byte)(int)((Slider)sender).Value;
                        // The combined label adds 69 to the offset and uses its own row, so value
                        // 15 gives 80 + 14 * 2.75 = 118.5.
                        XY.Margin = new Thickness((5 + 6 + 69) + (((Slider)sender).Value - 1) * 2.75, 214, 0, 0);
                        XY.Content = (ucsen1 + 1) * 100;
                        // Linked mode keeps X and Y equal by writing both bytes of the active
                        // level.
                        if (Panel.GetZIndex(this.D1) == 1)
                        {
                            this.BProfileData[7 + 256 * MainPage.Define.NowProfile] = ucsen1;
                            this.BProfileData[8 + 256 * MainPage.Define.NowProfile] = ucsen1;
                            T1XY.Text = XY.Content.ToString();
                        }
                        else if (Panel.GetZIndex(this.D2) == 1)
                        {
                            this.BProfileData[9 + 256 * MainPage.Define.NowProfile] = ucsen1;
                            this.BProfileData[10 + 256 * MainPage.Define.NowProfile] = ucsen1;
                            T2XY.Text = XY.Content.ToString();
                        }
                        else if (Panel.GetZIndex(this.D3) == 1)
                        {
                            this.BProfileData[11 + 256 * MainPage.Define.NowProfile] = ucsen1;
                            this.BProfileData[12 + 256 * MainPage.Define.NowProfile] = ucsen1;
                            T3XY.Text = XY.Content.ToString();
                        }
                        else if (Panel.GetZIndex(this.D4) == 1)
                        {
                            this.BProfileData[13 + 256 * MainPage.Define.NowProfile] = ucsen1;
                            this.BProfileData[14 + 256 * MainPage.Define.NowProfile] = ucsen1;
                            T4XY.Text = XY.Content.ToString();
                        }
                        else if (Panel.GetZIndex(this.D5) == 1)
                        {
                            this.BProfileData[15 + 256 * MainPage.Define.NowProfile] = ucsen1;
                            this.BProfileData[16 + 256 * MainPage.Define.NowProfile] = ucsen1;
                            T5XY.Text = XY.Content.ToString();
                        }
                    }
                }
                // Enabled on every active value change, even when the byte ends up the same.
                this.ApplyB.IsEnabled = true;
            }
        }
        #endregion
        #region P125
        /// <summary>
        /// Shared handler for the four rate radios, chosen by name. It replaces the low nibble of
        /// profile byte 0 and keeps the high nibble, so 0x31 with P250 gives "0011" + "0100" =
        /// 0x34.
        /// </summary>
        private void P125_Checked(object sender, RoutedEventArgs e)
        {
            // IsActive is the window's activation state, so checks made while the window is not
            // active, such as those from initData during construction, change nothing.
            if (IsActive)
            {
                String str = Convert.ToString(BProfileData[0 + 256 * MainPage.Define.NowProfile], 2);
                if (str.Length < 8)
                {
                    int i = 0;
                    while (str.Length < 8)
                    {
                        str = "0" + str;
                        i++;
                    }
                }
                if (((RadioButton)sender).Name == "P125")
                {
                    BProfileData[256 * MainPage.Define.NowProfile] = Convert.ToByte(str.Substring(0, 4) + "1000", 2);
                }
                else if (((RadioButton)sender).Name == "P250")
                {
                    BProfileData[256 * MainPage.Define.NowProfile] = Convert.ToByte(str.Substring(0, 4) + "0100", 2);
                }
                else if (((RadioButton)sender).Name == "P500")
                {
                    BProfileData[256 * MainPage.Define.NowProfile] = Convert.ToByte(str.Substring(0, 4) + "0010", 2);
                }
                else if (((RadioButton)sender).Name == "P1000")
                {
                    BProfileData[256 * MainPage.Define.NowProfile] = Convert.ToByte(str.Substring(0, 4) + "0001", 2);
                }
                // A sender with any other name still enables Apply.
                this.ApplyB.IsEnabled = true;
            }
        }
        #endregion
        #region LiftOFFSlider
        private void LiftOFFSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }
        #endregion
        #region TextBox
        /// <summary>
        /// Lets only top-row and numpad digit keys through; every other key is marked handled.
        /// </summary>
        private void T1X_KeyDown(object sender, KeyEventArgs e)
        {
            if (((((e.Key != Key.D0) && (e.Key != Key.D1)) && ((e.Key != Key.D2) && (e.Key != Key.D3))) && (((e.Key != Key.D4) && (e.Key != Key.D5)) && ((e.Key != Key.D6) && (e.Key != Key.D7)))) && ((((e.Key != Key.D8) && (e.Key != Key.D9)) && ((e.Key != Key.NumPad0) && (e.Key != Key.NumPad1))) && (((((e.Key != Key.NumPad2) && (e.Key != Key.NumPad3)) && ((e.Key != Key.NumPad4) && (e.Key != Key.NumPad5))) && (e.Key != Key.NumPad6)) && (e.Key != Key.NumPad7))))
            {
                if ((e.Key != Key.NumPad8) && (e.Key != Key.NumPad9))
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Shared text handler for the split X and Y boxes. Text is cut to five characters, and
        /// anything above 12000 is replaced by "12000"; each rewrite runs this handler again. Empty
        /// or non-numeric text makes Convert throw, which is ignored and leaves the sliders alone.
        /// </summary>
        private void T1X_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (((TextBox)sender).Text.Length > 5)
            {
                ((TextBox)sender).Text = ((TextBox)sender).Text.Remove(5);
            }
            try
            {
                if (Convert.ToInt32(((TextBox)sender).Text) > 12000)
                {
                    ((TextBox)sender).Text = "12000";
                }
            }
            catch (SystemException) { }
            // Slider updates happen only once the dialog is active. The final Select puts the
            // caret after the last character so typing continues at the end after a rewrite.
            if (this.windowisactive)
            {
                // Names containing "X" feed SenSliderX; the other boxes feed SenSliderY.
                if (((TextBox)sender).Name.Contains("X"))
                {
                    try
                    {
                        // Integer division maps the text to slider units: "1650" gives 16 - 1 =
                        // 15, which the slider handler writes back as 1600.
                        this.SenSliderX.Value = Convert.ToInt32(((TextBox)sender).Text) / 100 - 1;
                    }
                    catch (SystemException) { }
                }
                else
                {
                    try
                    {
                        this.SenSliderY.Value = Convert.ToInt32(((TextBox)sender).Text) / 100 - 1;
                    }
                    catch (SystemException) { }
                }

            }
            ((TextBox)sender).Select(((TextBox)sender).Text.Length, 0);
        }

        /// <summary>
        /// Clicking the X box of a level that is not on top first selects that level through
        /// D1_MouseLeftButtonUp, then gives focus back to the box.
        /// </summary>
        private void T1X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(this.D1) == 0)
            {
                this.D1_MouseLeftButtonUp(this.D1, e);
                ((TextBox)sender).Focus();
            }
        }

        /// <summary>
        /// Same as for level 1, passing D2 as the sender so the shared handler takes its branch.
        /// </summary>
        private void T2X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(this.D2) == 0)
            {
                this.D1_MouseLeftButtonUp(this.D2, e);
                ((TextBox)sender).Focus();
            }
        }

        /// <summary>
        /// Level 3 version, passing D3.
        /// </summary>
        private void T3X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(this.D3) == 0)
            {
                this.D1_MouseLeftButtonUp(this.D3, e);
                ((TextBox)sender).Focus();
            }
        }

        /// <summary>
        /// Level 4 version, passing D4.
        /// </summary>
        private void T4X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(this.D4) == 0)
            {
                this.D1_MouseLeftButtonUp(this.D4, e);
                ((TextBox)sender).Focus();
            }
        }

        /// <summary>
        /// Level 5 version, passing D5.
        /// </summary>
        private void T5X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(this.D5) == 0)
            {
                this.D1_MouseLeftButtonUp(this.D5, e);
                ((TextBox)sender).Focus();
            }
        }

        /// <summary>
        /// Combined-box version of T1X_TextChanged: the same truncation and 12000 cap, then it
        /// feeds SenSlider, which writes both bytes of the active level.
        /// </summary>
        private void T1XY_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (((TextBox)sender).Text.Length > 5)
            {
                ((TextBox)sender).Text = ((TextBox)sender).Text.Remove(5);
            }
            try
            {
                if (Convert.ToInt32(((TextBox)sender).Text) > 12000)
                {
                    ((TextBox)sender).Text = "12000";
                }
            }
            catch (SystemException) { }
            if (this.windowisactive)
            {
                try
                {
                    this.SenSlider.Value = Convert.ToInt32(((TextBox)sender).Text) / 100 - 1;
                }
                catch (SystemException) { }
            }
            ((TextBox)sender).Select(((TextBox)sender).Text.Length, 0);
        }
        #endregion
        #region LinkB2
        /// <summary>
        /// Switches to the split X/Y sliders. When active, both copy the combined value, and each
        /// copy can raise SenSlider_ValueChanged and write the matching byte.
        /// </summary>
        private void LinkB2_Checked(object sender, RoutedEventArgs e)
        {
            this.SenSliderGrid.Visibility = Visibility.Visible;
            this.SenSlider.Visibility = Visibility.Hidden;
            this.XY.Visibility = Visibility.Hidden;
            // Guarded so the toggles raised from UpdateDPIUIValue and D1_MouseLeftButtonUp do not
            // overwrite the X/Y values they are about to load.
            if (this.windowisactive)
            {
                this.SenSliderX.Value = this.SenSlider.Value;
                this.SenSliderY.Value = this.SenSlider.Value;
            }
            // Only the active level's boxes switch to split; the other levels keep the layout set
            // by UpdateDPIUIValue.
            if (Panel.GetZIndex(this.D1) == 1)
            {
                this.T1X.Visibility = Visibility.Visible;
                this.T1Y.Visibility = Visibility.Visible;
                this.LT1X.Visibility = Visibility.Visible;
                this.LT1Y.Visibility = Visibility.Visible;
                this.T1X.IsEnabled = true;
                this.T1Y.IsEnabled = true;
                this.LT1X.IsEnabled = true;
                this.LT1Y.IsEnabled = true;
                this.T1XY.Visibility = Visibility.Hidden;
                this.T1XY.IsEnabled = false;
            }
            else if (Panel.GetZIndex(this.D2) == 1)
            {
                this.T2X.Visibility = Visibility.Visible;
                this.T2Y.Visibility = Visibility.Visible;
                this.LT2X.Visibility = Visibility.Visible;
                this.LT2Y.Visibility = Visibility.Visible;
                this.T2X.IsEnabled = true;
                this.T2Y.IsEnabled = true;
                this.LT2X.IsEnabled = true;
                this.LT2Y.IsEnabled = true;
                this.T2XY.Visibility = Visibility.Hidden;
                this.T2XY.IsEnabled = false;
            }
            else if (Panel.GetZIndex(this.D3) == 1)
            {
                this.T3X.Visibility = Visibility.Visible;
                this.T3Y.Visibility = Visibility.Visible;
                this.LT3X.Visibility = Visibility.Visible;
                this.LT3Y.Visibility = Visibility.Visible;
                this.T3X.IsEnabled = true;
                this.T3Y.IsEnabled = true;
                this.LT3X.IsEnabled = true;
                this.LT3Y.IsEnabled = true;
                this.T3XY.Visibility = Visibility.Hidden;
                this.T3XY.IsEnabled = false;
            }
            else if (Panel.GetZIndex(this.D4) == 1)
            {
                this.T4X.Visibility = Visibility.Visible;
                this.T4Y.Visibility = Visibility.Visible;
                this.LT4X.Visibility = Visibility.Visible;
                this.LT4Y.Visibility = Visibility.Visible;
                this.T4X.IsEnabled = true;
                this.T4Y.IsEnabled = true;
                this.LT4X.IsEnabled = true;
                this.LT4Y.IsEnabled = true;
                this.T4XY.Visibility = Visibility.Hidden;
                this.T4XY.IsEnabled = false;
            }
            else if (Panel.GetZIndex(this.D5) == 1)
            {
                this.T5X.Visibility = Visibility.Visible;
                this.T5Y.Visibility = Visibility.Visible;
                this.LT5X.Visibility = Visibility.Visible;
                this.LT5Y.Visibility = Visibility.Visible;
                this.T5X.IsEnabled = true;
                this.T5Y.IsEnabled = true;
                this.LT5X.IsEnabled = true;
                this.LT5Y.IsEnabled = true;
                this.T5XY.Visibility = Visibility.Hidden;
                this.T5XY.IsEnabled = false;
            }
            this.ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Switches back to the combined slider and makes it take the X value.
        /// </summary>
        private void LinkB2_Unchecked(object sender, RoutedEventArgs e)
        {
            this.SenSliderGrid.Visibility = Visibility.Hidden;
            this.SenSlider.Visibility = Visibility.Visible;
            this.XY.Visibility = Visibility.Visible;
            if (this.windowisactive)
            {
                // Setting a slider to its current value raises no ValueChanged. So when the values
                // match, SenSlider is first moved one step (down at Maximum, otherwise up) and
                // then set back, which makes SenSlider_ValueChanged write X into both bytes.
                // Example: combined 15, X 15, Y 20 goes to 16 then 15, leaving both bytes at 15.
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
            // Only the active level's text boxes switch to the single combined box.
            if (Panel.GetZIndex(this.D1) == 1)
            {
                this.T1X.Visibility = Visibility.Hidden;
                this.T1Y.Visibility = Visibility.Hidden;
                this.LT1X.Visibility = Visibility.Hidden;
                this.LT1Y.Visibility = Visibility.Hidden;
                this.T1X.IsEnabled = false;
                this.T1Y.IsEnabled = false;
                this.LT1X.IsEnabled = false;
                this.LT1Y.IsEnabled = false;
                this.T1XY.Visibility = Visibility.Visible;
                this.T1XY.IsEnabled = true;
            }
            else if (Panel.GetZIndex(this.D2) == 1)
            {
                this.T2X.Visibility = Visibility.Hidden;
                this.T2Y.Visibility = Visibility.Hidden;
                this.LT2X.Visibility = Visibility.Hidden;
                this.LT2Y.Visibility = Visibility.Hidden;
                this.T2X.IsEnabled = false;
                this.T2Y.IsEnabled = false;
                this.LT2X.IsEnabled = false;
                this.LT2Y.IsEnabled = false;
                this.T2XY.Visibility = Visibility.Visible;
                this.T2XY.IsEnabled = true;
            }
            else if (Panel.GetZIndex(this.D3) == 1)
            {
                this.T3X.Visibility = Visibility.Hidden;
                this.T3Y.Visibility = Visibility.Hidden;
                this.LT3X.Visibility = Visibility.Hidden;
                this.LT3Y.Visibility = Visibility.Hidden;
                this.T3X.IsEnabled = false;
                this.T3Y.IsEnabled = false;
                this.LT3X.IsEnabled = false;
                this.LT3Y.IsEnabled = false;
                this.T3XY.Visibility = Visibility.Visible;
                this.T3XY.IsEnabled = true;
            }
            else if (Panel.GetZIndex(this.D4) == 1)
            {
                this.T4X.Visibility = Visibility.Hidden;
                this.T4Y.Visibility = Visibility.Hidden;
                this.LT4X.Visibility = Visibility.Hidden;
                this.LT4Y.Visibility = Visibility.Hidden;
                this.T4X.IsEnabled = false;
                this.T4Y.IsEnabled = false;
                this.LT4X.IsEnabled = false;
                this.LT4Y.IsEnabled = false;
                this.T4XY.Visibility = Visibility.Visible;
                this.T4XY.IsEnabled = true;
            }
            else if (Panel.GetZIndex(this.D5) == 1)
            {
                this.T5X.Visibility = Visibility.Hidden;
                this.T5Y.Visibility = Visibility.Hidden;
                this.LT5X.Visibility = Visibility.Hidden;
                this.LT5Y.Visibility = Visibility.Hidden;
                this.T5X.IsEnabled = false;
                this.T5Y.IsEnabled = false;
                this.LT5X.IsEnabled = false;
                this.LT5Y.IsEnabled = false;
                this.T5XY.Visibility = Visibility.Visible;
                this.T5XY.IsEnabled = true;
            }
            this.ApplyB.IsEnabled = true;
        }
        #endregion

        /// <summary>
        /// Leaves the press unhandled so it keeps routing to the text box.
        /// </summary>
        private void T1X_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = false;
        }
    }
}
