/*
 * Lets the user edit one 256-byte profile block inside a copied settings array and send the
 * changed bytes to the device as six-byte feature packets. initData copies the incoming array
 * twice: into a working buffer that every control handler edits, and into a baseline that Apply
 * moves forward. It then fills the polling, SON/SOFF, slider, lift and four X/Y value slots from
 * the block that starts at 256 * MainPage.Define.NowProfile. The slot, slider, radio-button and
 * text handlers rewrite bits or bytes of the working buffer and enable ApplyB. Apply, OK and
 * Cancel then compare the buffers and EEPROM.EEPROMAddress.ProfileData byte by byte and send each
 * differing offset through MainPage.Functions.SetFeature. The windowisactive flag and
 * Window.IsActive keep programmatic control updates from writing back, and a window-message hook
 * reloads everything from the store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;

namespace PritaTix.WindowControl.VENTUSR
{
    public partial class Performace : Window
    {
        /// <summary>
        /// Working copy of the whole array passed to the constructor. Every handler edits the bytes
        /// of the current profile block here, and Apply, OK and Cancel compare it with the other
        /// copies to decide which offsets to send.
        /// </summary>
        private byte[] BProfileData;
        /// <summary>
        /// Baseline copy taken at the same time as the working copy. ApplyB_MouseLeftButtonUp
        /// advances it to each byte it sends, so a later Apply sends only what changed since the
        /// previous one. OK and Cancel also treat a difference from it as a reason to send.
        /// </summary>
        private byte[] BProfileRawData;
        /// <summary>
        /// Passes the children of the root grid MainG to the shared
        /// MainPage.Functions.PathUIString. The constructor calls it right after
        /// InitializeComponent, once the named controls exist.
        /// </summary>
        private void PathUIString()
        { 
            MainPage.Functions.PathUIString(MainG.Children);
        }
        /// <summary>
        /// Last mouse position relative to the window, refreshed on every MouseMove and read by the
        /// left-button handler to decide whether a press starts a drag.
        /// </summary>
        private Point WindowMouseXY = new Point(0, 0);
        /// <summary>
        /// White brush handed to MainPage.LabelSet.BackGround together with the hover and normal
        /// images of ApplyB.
        /// </summary>
        private SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));

        /// <summary>
        /// Lowered while code fills the value text boxes and sliders, then raised just before a
        /// slider is set. The text-changed handlers therefore do not push into sliders during a
        /// fill, and the slider handler stores values only once the flag is up.
        /// </summary>
        private bool windowisactive;//確認此視窗是否已啟動

        /// <summary>
        /// Builds the controls, runs the shared string pass over them, then loads the data;
        /// initData must come last because it reads and sets named controls. Data is the full
        /// multi-profile array: for NowProfile 2 the block covers indexes 512 to 767, so profile
        /// byte 6 sits at index 518.
        /// </summary>
        public Performace(byte[] Data)
        {
            InitializeComponent();
            PathUIString();
            initData(Data);
        }

        /// <summary>
        /// Restores two things from profile byte 6. Its high nibble selects the entry in DLEVELS,
        /// and its low nibble selects which of D1 to D4 gets z-index 1, the marker that the other
        /// handlers use to find the selected slot.
        /// </summary>
        private void SwitchDPI()
        {
            // Convert.ToString(value, 2) drops leading zeros, so 5 becomes "101". The loop below
            // pads to eight characters so that character 0 is always the top bit and each
            // Substring position maps to a fixed bit field.
            string BSwitchButton = Convert.ToString(BProfileData[6 + 256 * MainPage.Define.NowProfile], 2);
            if (BSwitchButton.Length < 8)
            {
                int Zero = 0;
                while (BSwitchButton.Length < 8)
                {
                    BSwitchButton = "0" + BSwitchButton; Zero++;
                }
            }
            // Characters 4 to 7 are the low nibble. Example: byte 0x31 is "110001", padded to
            // "00110001", so this nibble is "0001" = 1 and D2 is raised, while the high nibble
            // "0011" = 3 gives DLEVELS index 2.
            string BNowDPI = BSwitchButton.Substring(4, 4);
            int NNowDPI = Convert.ToInt32(BNowDPI, 2);
            // Values 4 to 15 match no case, so every slot keeps the z-index it already had.
            switch (NNowDPI)
            {
                case 0:
                    {
                        Panel.SetZIndex(D1, 1);
                        Panel.SetZIndex(D2, 0);
                        Panel.SetZIndex(D3, 0);
                        Panel.SetZIndex(D4, 0);
                    }
                    break;
                case 1:
                    {
                        Panel.SetZIndex(D1, 0);
                        Panel.SetZIndex(D2, 1);
                        Panel.SetZIndex(D3, 0);
                        Panel.SetZIndex(D4, 0);
                    }
                    break;
                case 2:
                    {
                        Panel.SetZIndex(D1, 0);
                        Panel.SetZIndex(D2, 0);
                        Panel.SetZIndex(D3, 1);
                        Panel.SetZIndex(D4, 0);
                    }
                    break;
                case 3:
                    {
                        Panel.SetZIndex(D1, 0);
                        Panel.SetZIndex(D2, 0);
                        Panel.SetZIndex(D3, 0);
                        Panel.SetZIndex(D4, 1);
                    }
                    break;
            }
            // The high nibble holds 1 to 4, one more than the list index; 0 or anything above 4
            // leaves the current selection untouched.
            string BNowDLEVEL = BSwitchButton.Substring(0, 4);
            int NNowDLEVEL = Convert.ToInt32(BNowDLEVEL, 2);
            // Changing SelectedIndex raises DLEVELS_SelectionChanged, which rewrites byte 6 from
            // its own bits and sets the visibility of D1 to D4. Setting the index it already has
            // raises nothing.
            switch (NNowDLEVEL)
            {
                case 1:
                    {
                        DLEVELS.SelectedIndex = 0;
                    } break;
                case 2:
                    {
                        DLEVELS.SelectedIndex = 1;

                    } break;
                case 3:
                    {
                        DLEVELS.SelectedIndex = 2;

                    } break;
                case 4:
                    {
                        DLEVELS.SelectedIndex = 3;

                    } break;
            }
            // The low nibble is passed on as the slot number, and UpdateDPIUIValue fills the text
            // boxes and sliders for that slot.
            UpdateDPIUIValue(Convert.ToByte(BNowDPI, 2));
        }
        /// <summary>
        /// Loads a whole array into the window. The constructor calls it, and WndProc calls it
        /// again when the store is reloaded, so every control set here may be set while the window
        /// is already open.
        /// </summary>
        private void initData(byte[] Data)
        {
            // Both buffers are sized to the incoming array and filled element by element. Later
            // edits to the working copy therefore leave both the baseline and the caller's array
            // unchanged.
            BProfileData = new byte[Data.Length];
            BProfileRawData = new byte[Data.Length];
            for (int i = 0; i < Data.Length; i++)
            {
                BProfileData[i] = Data[i];
                BProfileRawData[i] = Data[i];
            }
            //此優先  動態DPI是否作用中
            SwitchDPI();

            // Profile byte 0 packs the polling choice in its low nibble and the SON/SOFF state in
            // bit 4, which is character 3 after padding.
            string BSwitchButton = Convert.ToString(BProfileData[0 + 256 * MainPage.Define.NowProfile], 2);
            if (BSwitchButton.Length < 8)
            {
                int Zero = 0;
                while (BSwitchButton.Length < 8)
                {
                    BSwitchButton = "0" + BSwitchButton; Zero++;
                }
            }

            // Only the one-hot values 1, 2, 4 and 8 select P1000, P500, P250 and P125. Example:
            // byte 0x12 pads to "00010010", giving nibble 2 = P500 and character 3 = '1' = SON.
            // Any other nibble leaves every polling button as it was.
            int PollingNow = Convert.ToInt32(BSwitchButton.Substring(4, 4), 2);
            switch (PollingNow)
            {
                case 1:
                    {
                        P1000.IsChecked = true;
                    }
                    break;
                case 2:
                    {
                        P500.IsChecked = true;
                    }
                    break;
                case 4:
                    {
                        P250.IsChecked = true;
                    }
                    break;
                case 8:
                    {
                        P125.IsChecked = true;
                    }
                    break;
            }
            // Checking a radio button here raises P125_Checked, which writes only while
            // Window.IsActive, so loading from the constructor changes no bytes.
            if (BSwitchButton.Substring(3, 1) == "1")
            {
                SON.IsChecked = true;
            }
            else if (BSwitchButton.Substring(3, 1) == "0")
            {
                SOFF.IsChecked = true;
            }
            //2015/2/11 新增完成，靈敏度↑
            try
            {
                // Byte 3 goes straight to BSlider; any exception from the assignment falls back to
                // 4.
                BSlider.Value = BProfileData[3 + 256 * MainPage.Define.NowProfile];
            }
            catch (Exception)
            {
                BSlider.Value = 4;
            }
            //2015/3/28 v1.10 新增 滑鼠個性化設定 -- (B8) 游標貼齊 -- UI SOLID控制
            try
            {
                // Byte 1 is stored offset by 128, so 130 shows as 2 and 125 as -3.
                // ASlider_ValueChanged adds the 128 back.
                ASlider.Value = BProfileData[1 + 256 * MainPage.Define.NowProfile] - 128;
            }
            catch (Exception)
            {
                ASlider.Value = ASlider.Minimum;
            }
            // Formatting as two hex digits and parsing them back yields the byte's own value, so
            // BLift ends up as its padded 8-bit binary form.
            string BNowLift = string.Format("{0:X2}", BProfileData[2 + 256 * MainPage.Define.NowProfile]);
            string BLift = Convert.ToString(Convert.ToInt32(BNowLift, 16), 2);
            if (BLift.Length < 8)
            {
                int Zero = 0;
                while (BLift.Length < 8)
                {
                    BLift = "0" + BLift; Zero++;
                }
            }
            // Only the low seven bits count, and values below 6 or above 22 pin the slider to its
            // ends. Example: byte 0x8E = 142 is "10001110", its low bits "0001110" = 14, and (14 -
            // 6) / 2 = 4.
            if (Convert.ToInt16(BLift.Substring(1, 7), 2) < 6)
            {
                LiftOFFSlider.Value = LiftOFFSlider.Minimum;
            }
            else if (Convert.ToInt16(BLift.Substring(1, 7), 2) > 22)
            {
                LiftOFFSlider.Value = LiftOFFSlider.Maximum;
            }
            else
            {
                // Integer division drops odd steps, so 15 also maps to 4.
                // LiftOFFSlider_ValueChanged writes back 134 + 2 * value, turning 4 into 142 with
                // the top bit set.
                LiftOFFSlider.Value = (Convert.ToInt16(BLift.Substring(1, 7), 2) - 6) / 2;
            }
        }
        /// <summary>
        /// Shows the stored values of all four slots and loads the chosen slot into the sliders.
        /// Each slot is a byte pair at offsets 7/8, 9/10, 11/12 and 13/14. An equal pair shows only
        /// the combined TnXY box; an unequal pair shows the separate X and Y boxes with their
        /// labels.
        /// </summary>
        private void UpdateDPIUIValue(int DPINow)
        {
            // Lowered first so the Text assignments below do not feed back into the sliders
            // through T1X_TextChanged or T1XY_TextChanged.
            windowisactive = false;
            string DPIDefine = ((ImageBrush)LinkB2.Background).ImageSource.ToString();
            if (BProfileData[7 + 256 * MainPage.Define.NowProfile] == BProfileData[8 + 256 * MainPage.Define.NowProfile])
            {
                this.T1X.Visibility = System.Windows.Visibility.Hidden;
                this.T1Y.Visibility = System.Windows.Visibility.Hidden;
                this.LT1X.Visibility = System.Windows.Visibility.Hidden;
                this.LT1Y.Visibility = System.Windows.Visibility.Hidden;
                this.T1X.IsEnabled = false;
                this.T1Y.IsEnabled = false;
                this.LT1X.IsEnabled = false;
                this.LT1Y.IsEnabled = false;
                this.T1XY.Visibility = System.Windows.Visibility.Visible;
                this.T1XY.IsEnabled = true;
            }
            else
            {
                this.T1X.Visibility = System.Windows.Visibility.Visible;
                this.T1Y.Visibility = System.Windows.Visibility.Visible;
                this.LT1X.Visibility = System.Windows.Visibility.Visible;
                this.LT1Y.Visibility = System.Windows.Visibility.Visible;
                this.T1X.IsEnabled = true;
                this.T1Y.IsEnabled = true;
                this.LT1X.IsEnabled = true;
                this.LT1Y.IsEnabled = true;
                this.T1XY.Visibility = System.Windows.Visibility.Hidden;
                this.T1XY.IsEnabled = false;
            }
            if (BProfileData[9 + 256 * MainPage.Define.NowProfile] == BProfileData[10 + 256 * MainPage.Define.NowProfile])
            {
                this.T2X.Visibility = System.Windows.Visibility.Hidden;
                this.T2Y.Visibility = System.Windows.Visibility.Hidden;
                this.LT2X.Visibility = System.Windows.Visibility.Hidden;
                this.LT2Y.Visibility = System.Windows.Visibility.Hidden;
                this.T2X.IsEnabled = false;
                this.T2Y.IsEnabled = false;
                this.LT2X.IsEnabled = false;
                this.LT2Y.IsEnabled = false;
                this.T2XY.Visibility = System.Windows.Visibility.Visible;
                this.T2XY.IsEnabled = true;
            }
            else
            {
                this.T2X.Visibility = System.Windows.Visibility.Visible;
                this.T2Y.Visibility = System.Windows.Visibility.Visible;
                this.LT2X.Visibility = System.Windows.Visibility.Visible;
                this.LT2Y.Visibility = System.Windows.Visibility.Visible;
                this.T2X.IsEnabled = true;
                this.T2Y.IsEnabled = true;
                this.LT2X.IsEnabled = true;
                this.LT2Y.IsEnabled = true;
                this.T2XY.Visibility = System.Windows.Visibility.Hidden;
                this.T2XY.IsEnabled = false;
            }
            if (BProfileData[11 + 256 * MainPage.Define.NowProfile] == BProfileData[12 + 256 * MainPage.Define.NowProfile])
            {
                this.T3X.Visibility = System.Windows.Visibility.Hidden;
                this.T3Y.Visibility = System.Windows.Visibility.Hidden;
                this.LT3X.Visibility = System.Windows.Visibility.Hidden;
                this.LT3Y.Visibility = System.Windows.Visibility.Hidden;
                this.T3X.IsEnabled = false;
                this.T3Y.IsEnabled = false;
                this.LT3X.IsEnabled = false;
                this.LT3Y.IsEnabled = false;
                this.T3XY.Visibility = System.Windows.Visibility.Visible;
                this.T3XY.IsEnabled = true;
            }
            else
            {
                this.T3X.Visibility = System.Windows.Visibility.Visible;
                this.T3Y.Visibility = System.Windows.Visibility.Visible;
                this.LT3X.Visibility = System.Windows.Visibility.Visible;
                this.LT3Y.Visibility = System.Windows.Visibility.Visible;
                this.T3X.IsEnabled = true;
                this.T3Y.IsEnabled = true;
                this.LT3X.IsEnabled = true;
                this.LT3Y.IsEnabled = true;
                this.T3XY.Visibility = System.Windows.Visibility.Hidden;
                this.T3XY.IsEnabled = false;
            }
            if (BProfileData[13 + 256 * MainPage.Define.NowProfile] == BProfileData[14 + 256 * MainPage.Define.NowProfile])
            {
                this.T4X.Visibility = System.Windows.Visibility.Hidden;
                this.T4Y.Visibility = System.Windows.Visibility.Hidden;
                this.LT4X.Visibility = System.Windows.Visibility.Hidden;
                this.LT4Y.Visibility = System.Windows.Visibility.Hidden;
                this.T4X.IsEnabled = false;
                this.T4Y.IsEnabled = false;
                this.LT4X.IsEnabled = false;
                this.LT4Y.IsEnabled = false;
                this.T4XY.Visibility = System.Windows.Visibility.Visible;
                this.T4XY.IsEnabled = true;
            }
            else
            {
                this.T4X.Visibility = System.Windows.Visibility.Visible;
                this.T4Y.Visibility = System.Windows.Visibility.Visible;
                this.LT4X.Visibility = System.Windows.Visibility.Visible;
                this.LT4Y.Visibility = System.Windows.Visibility.Visible;
                this.T4X.IsEnabled = true;
                this.T4Y.IsEnabled = true;
                this.LT4X.IsEnabled = true;
                this.LT4Y.IsEnabled = true;
                this.T4XY.Visibility = System.Windows.Visibility.Hidden;
                this.T4XY.IsEnabled = false;
            }

            // A displayed value is the stored byte times 50, so byte 32 shows "1600". The XY box
            // repeats the X byte, which equals the Y byte whenever that box is the one shown.
            T1X.Text = (BProfileData[7 + 256 * MainPage.Define.NowProfile] * 50).ToString();
            T1Y.Text = (BProfileData[8 + 256 * MainPage.Define.NowProfile] * 50).ToString();
            T1XY.Text = (BProfileData[7 + 256 * MainPage.Define.NowProfile] * 50).ToString();
            T2X.Text = (BProfileData[9 + 256 * MainPage.Define.NowProfile] * 50).ToString();
            T2Y.Text = (BProfileData[10 + 256 * MainPage.Define.NowProfile] * 50).ToString();
            T2XY.Text = (BProfileData[9 + 256 * MainPage.Define.NowProfile] * 50).ToString();
            T3X.Text = (BProfileData[11 + 256 * MainPage.Define.NowProfile] * 50).ToString();
            T3Y.Text = (BProfileData[12 + 256 * MainPage.Define.NowProfile] * 50).ToString();
            T3XY.Text = (BProfileData[11 + 256 * MainPage.Define.NowProfile] * 50).ToString();
            T4X.Text = (BProfileData[13 + 256 * MainPage.Define.NowProfile] * 50).ToString();
            T4Y.Text = (BProfileData[14 + 256 * MainPage.Define.NowProfile] * 50).ToString();
            T4XY.Text = (BProfileData[13 + 256 * MainPage.Define.NowProfile] * 50).ToString();
            // A DPINow outside 0 to 3 matches no case, so no slider is loaded and windowisactive
            // stays false until something else raises it.
            switch (DPINow)
            {
                case 0:
                    {
                        if (BProfileData[7 + 256 * MainPage.Define.NowProfile] == BProfileData[8 + 256 * MainPage.Define.NowProfile])
                        {
                            // Setting true and then false makes both LinkB2_Checked and
                            // LinkB2_Unchecked run even if the box was already unchecked. Both run
                            // while windowisactive is still false, so they only switch panels and
                            // visibility without copying slider values.
                            LinkB2.IsChecked = true;
                            LinkB2.IsChecked = false;
                            windowisactive = true;
                            // The slider holds half the byte by integer division, so both 32 and
                            // 33 give 16. Because the flag is now up, a real change of value runs
                            // SenSlider_ValueChanged, which writes value * 2 back to both bytes of
                            // the raised slot.
                            SenSlider.Value = BProfileData[7 + 256 * MainPage.Define.NowProfile] / 2;
                        }
                        else
                        {//D1 X Y與相連LOGO不一致


                            // For an unequal pair the separate axis sliders are shown and the
                            // linked slider and its label are hidden before the toggle, the
                            // reverse of the equal case.
                            SenSliderGrid.Visibility = System.Windows.Visibility.Visible;
                            SenSlider.Visibility = System.Windows.Visibility.Hidden;
                            XY.Visibility = System.Windows.Visibility.Hidden;
                            LinkB2.IsChecked = false;
                            // False then true forces LinkB2_Checked to run, again with the flag
                            // down, so SenSliderX and SenSliderY are not overwritten from
                            // SenSlider.
                            LinkB2.IsChecked = true;
                            windowisactive = true;
                            // Each axis slider gets half of its own byte. If either value changes,
                            // the slider handler writes value * 2 back into that same offset, so
                            // an odd stored byte becomes even.
                            SenSliderX.Value = BProfileData[7 + 256 * MainPage.Define.NowProfile] / 2;
                            SenSliderY.Value = BProfileData[8 + 256 * MainPage.Define.NowProfile] / 2;
                        }
                    } break;
                // Cases 1 to 3 repeat case 0 for the byte pairs 9/10, 11/12 and 13/14.
                case 1:
                    {
                        if (BProfileData[9 + 256 * MainPage.Define.NowProfile] == BProfileData[10 + 256 * MainPage.Define.NowProfile])
                        {
                            LinkB2.IsChecked = true;
                            LinkB2.IsChecked = false;
                            windowisactive = true;
                            SenSlider.Value = BProfileData[9 + 256 * MainPage.Define.NowProfile] / 2;
                        }
                        else
                        {//D1 X Y與相連LOGO不一致
                            SenSliderGrid.Visibility = System.Windows.Visibility.Visible;
                            SenSlider.Visibility = System.Windows.Visibility.Hidden;
                            XY.Visibility = System.Windows.Visibility.Hidden;
                            LinkB2.IsChecked = false;
                            LinkB2.IsChecked = true;
                            windowisactive = true;
                            SenSliderX.Value = BProfileData[9 + 256 * MainPage.Define.NowProfile] / 2;
                            SenSliderY.Value = BProfileData[10 + 256 * MainPage.Define.NowProfile] / 2;
                        }
                    } break;
                case 2:
                    {
                        if (BProfileData[11 + 256 * MainPage.Define.NowProfile] == BProfileData[12 + 256 * MainPage.Define.NowProfile])
                        {
                            LinkB2.IsChecked = true;
                            LinkB2.IsChecked = false;
                            windowisactive = true;
                            SenSlider.Value = BProfileData[11 + 256 * MainPage.Define.NowProfile] / 2;
                        }
                        else
                        {//D1 X Y與相連LOGO不一致
                            SenSliderGrid.Visibility = System.Windows.Visibility.Visible;
                            SenSlider.Visibility = System.Windows.Visibility.Hidden;
                            XY.Visibility = System.Windows.Visibility.Hidden;
                            LinkB2.IsChecked = false;
                            LinkB2.IsChecked = true;
                            windowisactive = true;
                            SenSliderX.Value = BProfileData[11 + 256 * MainPage.Define.NowProfile] / 2;
                            SenSliderY.Value = BProfileData[12 + 256 * MainPage.Define.NowProfile] / 2;
                        }
                    } break;
                case 3:
                    {
                        if (BProfileData[13 + 256 * MainPage.Define.NowProfile] == BProfileData[14 + 256 * MainPage.Define.NowProfile])
                        {
                            LinkB2.IsChecked = true;
                            LinkB2.IsChecked = false;
                            windowisactive = true;
                            SenSlider.Value = BProfileData[13 + 256 * MainPage.Define.NowProfile] / 2;
                        }
                        else
                        {//D1 X Y與相連LOGO不一致
                            SenSliderGrid.Visibility = System.Windows.Visibility.Visible;
                            SenSlider.Visibility = System.Windows.Visibility.Hidden;
                            XY.Visibility = System.Windows.Visibility.Hidden;
                            LinkB2.IsChecked = false;
                            LinkB2.IsChecked = true;
                            windowisactive = true;
                            SenSliderX.Value = BProfileData[13 + 256 * MainPage.Define.NowProfile] / 2;
                            SenSliderY.Value = BProfileData[14 + 256 * MainPage.Define.NowProfile] / 2;
                        }
                    } break;
            }
        }
        /// <summary>
        /// Hook attached in Window_Loaded. On message 255 with wParam 41475 or 41731 it reloads
        /// every control from EEPROM.EEPROMAddress.ProfileData. Every message passes on, because
        /// handled is never set and zero is returned.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case 255:
                    {
                        int Event = (int)wParam;
                        switch (Event)
                        {
                            case 41475:
                            case 41731:
                                {
                                    // The wait cursor lasts only for the synchronous reload;
                                    // setting Cursor back to null returns to the inherited cursor.
                                    this.Cursor = Cursors.Wait;//進度條轉圈圈
                                    // The reload replaces both the working and the baseline
                                    // buffer, so edits in the window that were not yet sent are
                                    // dropped.
                                    initData(EEPROM.EEPROMAddress.ProfileData);
                                    this.Cursor = null;//進度條轉圈圈,回傳原本狀態
                                }
                                break;
                        }
                    }
                    break;
            }
            return IntPtr.Zero;
        }
        /// <summary>
        /// The window handle exists only after loading, so the message hook is attached here rather
        /// than in the constructor. windowisactive is raised and ApplyB disabled last, after the
        /// LinkB2 toggles during initData have already enabled the button through LinkB2_Checked
        /// and LinkB2_Unchecked.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            IntPtr handle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            System.Windows.Interop.HwndSource.FromHwnd(handle).AddHook(new System.Windows.Interop.HwndSourceHook(WndProc));
            windowisactive = true;
            ApplyB.IsEnabled = false;
        }


        /// <summary>
        /// Drags the window only when the last recorded position is left of x = 545 and above y =
        /// 33. DragMove throws InvalidOperationException when the left button is no longer pressed,
        /// and that case is ignored.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (WindowMouseXY.X < 545 && WindowMouseXY.Y < 33)
                {
                    this.DragMove();
                }
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            // Keeps WindowMouseXY current for the drag check in Window_MouseLeftButtonDown.
            WindowMouseXY = Mouse.GetPosition(this);
        }

        private void ApplyB_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover shows the ON image with the white brush, and ApplyB_MouseLeave restores the
            // OFF image with the same brush.
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), Color1);
        }

        private void ApplyB_MouseLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), Color1);
        }

        private void ApplyB_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the press handled so it stops bubbling up the element tree at the button.
            e.Handled = true;
        }

        /// <summary>
        /// Restores the current 256-byte block of the working buffer from
        /// EEPROM.EEPROMAddress.ProfileData, one offset at a time, and closes with DialogResult
        /// false. The baseline buffer is left as it was.
        /// </summary>
        private void CancelB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //2015/1/01 還原舊設定
            for (int i = 0; i < 256; i++)
            {
                if (BProfileData[i + 256 * MainPage.Define.NowProfile] != EEPROM.EEPROMAddress.ProfileData[i + 256 * MainPage.Define.NowProfile] || BProfileRawData[i + 256 * MainPage.Define.NowProfile] != EEPROM.EEPROMAddress.ProfileData[i + 256 * MainPage.Define.NowProfile])
                {//有差別才更動
                    BProfileData[i + 256 * MainPage.Define.NowProfile] = EEPROM.EEPROMAddress.ProfileData[i + 256 * MainPage.Define.NowProfile];
                    // The packet carries only the offset within the profile (0–255) and the value;
                    // NowProfile is not part of it. Cancel also compares the Apply snapshot with the
                    // EEPROM copy, so bytes already sent by Apply are sent back as well.
                    byte[] Send = { 0x00, 0xC4, 0x0F, 0x00, (byte)(i), BProfileData[i + 256 * MainPage.Define.NowProfile] };
                    MainPage.Functions.SetFeature(Send, MainPage.Define.MouseDevice, 9);
                }
            }
            // On a window shown with ShowDialog, setting DialogResult closes it and hands false to
            // the caller.
            this.DialogResult = false;
        }

        //2015/2/11 新增點選
        private void OKB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Commits the current block. An offset is copied into the store and sent if the
            // working byte differs from the store, or if it differs from the baseline. The second
            // test catches a byte edited back to its stored value after Apply sent another one.
            // Example: store 32, Apply sent 40, user returns to 32; the baseline 40 differs, so 32
            // is sent again.
            for (int i = 0; i < 256; i++)
            {
                if (BProfileData[i + 256 * MainPage.Define.NowProfile] != EEPROM.EEPROMAddress.ProfileData[i + 256 * MainPage.Define.NowProfile] || BProfileRawData[i + 256 * MainPage.Define.NowProfile] != BProfileData[i + 256 * MainPage.Define.NowProfile])
                {//有差別才更動,範圍越小越快,檔案小就查找
                    // The store is written before the packet, so once the loop ends it already
                    // matches every byte that was sent.
                    EEPROM.EEPROMAddress.ProfileData[i + 256 * MainPage.Define.NowProfile] = BProfileData[i + 256 * MainPage.Define.NowProfile];
                    byte[] Send = { 0x00, 0xC4, 0x0F, 0x00, (byte)(i), BProfileData[i + 256 * MainPage.Define.NowProfile] };
                    MainPage.Functions.SetFeature(Send, MainPage.Define.MouseDevice, 9);
                }
            }
            // Hands true back to the ShowDialog caller after the store holds the committed block.
            this.DialogResult = true;
        }

        /// <summary>
        /// Sends each offset of the current block where the working byte differs from the baseline,
        /// advances the baseline to the sent value, and disables ApplyB.
        /// EEPROM.EEPROMAddress.ProfileData is not touched, so Cancel can still restore from it.
        /// </summary>
        private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)//還是只能停用 x,y需要下指令
        {
            for (int i = 0; i < 256; i++)
            {
                if (BProfileData[i + 256 * MainPage.Define.NowProfile] != BProfileRawData[i + 256 * MainPage.Define.NowProfile])
                {//有差別才更動
                    BProfileRawData[i + 256 * MainPage.Define.NowProfile] = BProfileData[i + 256 * MainPage.Define.NowProfile];
                    // The offset i runs 0 to 255 and fits the byte cast. The packet carries only
                    // that in-block offset, not the profile number.
                    byte[] Send = { 0x00, 0xC4, 0x0F, 0x00, (byte)(i), BProfileData[i + 256 * MainPage.Define.NowProfile] };
                    MainPage.Functions.SetFeature(Send, MainPage.Define.MouseDevice, 9);
                }
            }
            ApplyB.IsEnabled = false;//apply停用
        }

        /// <summary>
        /// Rebuilds byte 6 when the DLEVELS selection changes. The new byte is the count nibble
        /// (index + 1), the two bits below it carried over unchanged, and the slot bits. The slot
        /// bits are lowered to the highest allowed slot when the current one would fall outside the
        /// new count.
        /// </summary>
        private void DLEVELS_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string BNowSwitchButton = Convert.ToString(BProfileData[0 + 256 * MainPage.Define.NowProfile + 6], 2);
            if (BNowSwitchButton.Length < 8)
            {
                int Zero = 0;
                while (BNowSwitchButton.Length < 8)
                {
                    BNowSwitchButton = "0" + BNowSwitchButton; Zero++;
                }
            }
            // After padding, characters 6 and 7 are the low two bits (the slot number), and
            // characters 4 and 5 are the next two bits, copied back as they are.
            string BChangedDPI = BNowSwitchButton.Substring(6, 2);
            string BChangedPolling = BNowSwitchButton.Substring(4, 2);
            switch (DLEVELS.SelectedIndex)
            {
                case 0: //D1為基準確認 0001
                    {
                        if (Convert.ToInt16(BChangedDPI, 2) > 0)
                        {
                            Panel.SetZIndex(D1, 1);
                            Panel.SetZIndex(D2, 0);
                            Panel.SetZIndex(D3, 0);
                            Panel.SetZIndex(D4, 0);
                            //BChangedDPI為D1 00
                            BChangedDPI = "00";
                        }
                        // The count nibble is one more than the list index, which is what
                        // SwitchDPI reads back when loading.
                        BNowSwitchButton = "0001" + BChangedPolling + BChangedDPI;
                        BProfileData[0 + 256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(BNowSwitchButton, 2);
                        // Only the first SelectedIndex + 1 slots stay visible; the rest are
                        // hidden.
                        D1.Visibility = Visibility.Visible;
                        D2.Visibility = Visibility.Hidden;
                        D3.Visibility = Visibility.Hidden;
                        D4.Visibility = Visibility.Hidden;
                    } break;
                // Example: byte 6 = 0x32 is "00110010" (count 3, slot 2). Choosing index 1 finds
                // slot 2 > 1, raises D2 and writes "0010" + "00" + "01" = 0x21.
                case 1:
                    {
                        if (Convert.ToInt16(BChangedDPI, 2) > 1)
                        {
                            Panel.SetZIndex(D1, 0);
                            Panel.SetZIndex(D2, 1);
                            Panel.SetZIndex(D3, 0);
                            Panel.SetZIndex(D4, 0);
                            BChangedDPI = "01";
                        }
                        BNowSwitchButton = "0010" + BChangedPolling + BChangedDPI;
                        BProfileData[0 + 256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(BNowSwitchButton, 2);
                        D1.Visibility = Visibility.Visible;
                        D2.Visibility = Visibility.Visible;
                        D3.Visibility = Visibility.Hidden;
                        D4.Visibility = Visibility.Hidden;
                    } break;
                case 2:
                    {
                        if (Convert.ToInt16(BChangedDPI, 2) > 2)
                        {
                            Panel.SetZIndex(D1, 0);
                            Panel.SetZIndex(D2, 0);
                            Panel.SetZIndex(D3, 1);
                            Panel.SetZIndex(D4, 0);
                            BChangedDPI = "10";
                        }
                        BNowSwitchButton = "0011" + BChangedPolling + BChangedDPI;
                        BProfileData[0 + 256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(BNowSwitchButton, 2);
                        D1.Visibility = Visibility.Visible;
                        D2.Visibility = Visibility.Visible;
                        D3.Visibility = Visibility.Visible;
                        D4.Visibility = Visibility.Hidden;
                    } break;
                case 3:
                    {
                        if (Convert.ToInt16(BChangedDPI, 2) > 3)
                        {
                            Panel.SetZIndex(D1, 0);
                            Panel.SetZIndex(D2, 0);
                            Panel.SetZIndex(D3, 0);
                            Panel.SetZIndex(D4, 1);
                            BChangedDPI = "11";
                        }
                        BNowSwitchButton = "0100" + BChangedPolling + BChangedDPI;
                        BProfileData[0 + 256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(BNowSwitchButton, 2);
                        D1.Visibility = Visibility.Visible;
                        D2.Visibility = Visibility.Visible;
                        D3.Visibility = Visibility.Visible;
                        D4.Visibility = Visibility.Visible;
                    } break;
            }
            // Loads the possibly lowered slot into the sliders. UpdateDPIUIValue drops
            // windowisactive and raises it again in its matching branch.
            UpdateDPIUIValue(Convert.ToByte(BChangedDPI, 2));
            // Any change of the list, including one made by SwitchDPI while loading, enables
            // Apply.
            ApplyB.IsEnabled = true;
        }

        private void D1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the press handled so it stops bubbling at the slot.
            e.Handled = true;
        }

        /// <summary>
        /// Shared click handler for D1 to D4, told apart by the sender's Name; the text-box preview
        /// handlers also call it with a slot grid as sender. It writes the slot number into the low
        /// two bits of byte 6, raises that slot, and loads its pair into the sliders the same way
        /// UpdateDPIUIValue does.
        /// </summary>
        private void D1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            windowisactive = false;
            string DPIDefine = ((ImageBrush)LinkB2.Background).ImageSource.ToString();
            // Example: byte 6 = 0x31 pads to "00110001". Clicking D3 keeps "001100" and appends
            // "10", storing 0x32 = 50.
            string BNowSwitchButton = Convert.ToString(BProfileData[0 + 256 * MainPage.Define.NowProfile + 6], 2);
            if (BNowSwitchButton.Length < 8)
            {
                int Zero = 0;
                while (BNowSwitchButton.Length < 8)
                {
                    BNowSwitchButton = "0" + BNowSwitchButton; Zero++;
                }
            }

            if (((Grid)sender).Name == "D1")//因為除了D1,D2,D3,D4外還有LOGO X,Y檔案數值,必須減少程式設計,其他檔案也是如此
            {//D1
                BProfileData[0 + 256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(BNowSwitchButton.Substring(0, 6) + "00", 2);
                Panel.SetZIndex(D1, 1);
                Panel.SetZIndex(D2, 0);
                Panel.SetZIndex(D3, 0);
                Panel.SetZIndex(D4, 0);
                // Same sequence as UpdateDPIUIValue: LinkB2 is flipped while windowisactive is
                // down, so only panels switch, and the flag rises before the slider value is set.
                if (BProfileData[7 + 256 * MainPage.Define.NowProfile] == BProfileData[8 + 256 * MainPage.Define.NowProfile])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = BProfileData[7 + 256 * MainPage.Define.NowProfile] / 2;
                }
                else
                {//D1 X Y與相連LOGO不一致
                    SenSliderGrid.Visibility = System.Windows.Visibility.Visible;
                    SenSlider.Visibility = System.Windows.Visibility.Hidden;
                    XY.Visibility = System.Windows.Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderX.Value = BProfileData[7 + 256 * MainPage.Define.NowProfile] / 2;
                    SenSliderY.Value = BProfileData[8 + 256 * MainPage.Define.NowProfile] / 2;
                }
            }
            else if (((Grid)sender).Name == "D2")
            {//D2
                BProfileData[0 + 256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(BNowSwitchButton.Substring(0, 6) + "01", 2);
                Panel.SetZIndex(D1, 0);
                Panel.SetZIndex(D2, 1);
                Panel.SetZIndex(D3, 0);
                Panel.SetZIndex(D4, 0);
                if (BProfileData[9 + 256 * MainPage.Define.NowProfile] == BProfileData[10 + 256 * MainPage.Define.NowProfile])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = BProfileData[9 + 256 * MainPage.Define.NowProfile] / 2;
                }
                else
                {//D1 X Y與相連LOGO不一致
                    SenSliderGrid.Visibility = System.Windows.Visibility.Visible;
                    SenSlider.Visibility = System.Windows.Visibility.Hidden;
                    XY.Visibility = System.Windows.Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderX.Value = BProfileData[9 + 256 * MainPage.Define.NowProfile] / 2;
                    SenSliderY.Value = BProfileData[10 + 256 * MainPage.Define.NowProfile] / 2;
                }
            }
            else if (((Grid)sender).Name == "D3")
            {//D3
                BProfileData[0 + 256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(BNowSwitchButton.Substring(0, 6) + "10", 2);
                Panel.SetZIndex(D1, 0);
                Panel.SetZIndex(D2, 0);
                Panel.SetZIndex(D3, 1);
                Panel.SetZIndex(D4, 0);
                if (BProfileData[11 + 256 * MainPage.Define.NowProfile] == BProfileData[12 + 256 * MainPage.Define.NowProfile])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = BProfileData[11 + 256 * MainPage.Define.NowProfile] / 2;
                }
                else
                {//D1 X Y與相連LOGO不一致
                    SenSliderGrid.Visibility = System.Windows.Visibility.Visible;
                    SenSlider.Visibility = System.Windows.Visibility.Hidden;
                    XY.Visibility = System.Windows.Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderX.Value = BProfileData[11 + 256 * MainPage.Define.NowProfile] / 2;
                    SenSliderY.Value = BProfileData[12 + 256 * MainPage.Define.NowProfile] / 2;
                }
            }
            else if (((Grid)sender).Name == "D4")
            {//D4
                BProfileData[0 + 256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(BNowSwitchButton.Substring(0, 6) + "11", 2);
                Panel.SetZIndex(D1, 0);
                Panel.SetZIndex(D2, 0);
                Panel.SetZIndex(D3, 0);
                Panel.SetZIndex(D4, 1);
                if (BProfileData[13 + 256 * MainPage.Define.NowProfile] == BProfileData[14 + 256 * MainPage.Define.NowProfile])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = BProfileData[13 + 256 * MainPage.Define.NowProfile] / 2;
                }
                else
                {//D1 X Y與相連LOGO不一致
                    SenSliderGrid.Visibility = System.Windows.Visibility.Visible;
                    SenSlider.Visibility = System.Windows.Visibility.Hidden;
                    XY.Visibility = System.Windows.Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderX.Value = BProfileData[13 + 256 * MainPage.Define.NowProfile] / 2;
                    SenSliderY.Value = BProfileData[14 + 256 * MainPage.Define.NowProfile] / 2;
                }
            }
            // Clicking a slot always enables Apply, even when the clicked slot was already raised.
            ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Shared by SenSlider, SenSliderX and SenSliderY. It stores values only while
        /// windowisactive is up and X, Y and XY exist, and the null check covers calls made before
        /// those elements exist. The raised slot among D1 to D4 picks the byte offsets; if none has
        /// z-index 1, nothing is stored but ApplyB is still enabled.
        /// </summary>
        private void SenSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (windowisactive)
            {
                if (X != null && Y != null && XY!=null)
                {
                    ((Slider)sender).Value = Convert.ToInt32(((Slider)sender).Value);
                    // The stored byte is twice the slider value and the shown value is that byte
                    // times 50, so slider 16 gives byte 32 and label 1600.
                    byte ChangeWhat = (byte)(((Slider)sender).Value * 2);
                    if (((Slider)sender).Name == "SenSliderX")
                    {
                        // Moves the label along the track by 11 + (value - 1) * 6.6, so value 16
                        // puts it at 110. Y uses the same step at top 33, and XY starts at 80 with
                        // top 214.
                        X.Margin = new Thickness(11 + (((Slider)sender).Value - 1) * 6.6, 4, 0, 0);
                        X.Content = ChangeWhat * 50;
                        if (Panel.GetZIndex(D1) == 1)
                        {
                            // Writing the box text here re-enters T1X_TextChanged. That handler
                            // sets SenSliderX to text / 100, which equals the current value, so no
                            // further change follows.
                            BProfileData[7 + 256 * MainPage.Define.NowProfile] = ChangeWhat; T1X.Text = (X.Content).ToString();
                        }
                        else if (Panel.GetZIndex(D2) == 1)
                        {
                            BProfileData[9 + 256 * MainPage.Define.NowProfile] = ChangeWhat; T2X.Text = (X.Content).ToString();
                        }
                        else if (Panel.GetZIndex(D3) == 1)
                        {
                            BProfileData[11 + 256 * MainPage.Define.NowProfile] = ChangeWhat; T3X.Text = (X.Content).ToString();
                        }
                        else if (Panel.GetZIndex(D4) == 1)
                        {
                            BProfileData[13 + 256 * MainPage.Define.NowProfile] = ChangeWhat; T4X.Text = (X.Content).ToString();
                        }
                    }
                    else if (((Slider)sender).Name == "SenSliderY")
                    {
                        Y.Margin = new Thickness(11 + (((Slider)sender).Value - 1) * 6.6, 33, 0, 0);
                        Y.Content = ChangeWhat * 50;
                        if (Panel.GetZIndex(D1) == 1)
                        {
                            T1Y.Text = (Y.Content).ToString(); BProfileData[8 + 256 * MainPage.Define.NowProfile] = ChangeWhat;
                        }
                        else if (Panel.GetZIndex(D2) == 1)
                        {
                            BProfileData[10 + 256 * MainPage.Define.NowProfile] = ChangeWhat; T2Y.Text = (Y.Content).ToString();
                        }
                        else if (Panel.GetZIndex(D3) == 1)
                        {
                            BProfileData[12 + 256 * MainPage.Define.NowProfile] = ChangeWhat; T3Y.Text = (Y.Content).ToString();
                        }
                        else if (Panel.GetZIndex(D4) == 1)
                        {
                            BProfileData[14 + 256 * MainPage.Define.NowProfile] = ChangeWhat; T4Y.Text = (Y.Content).ToString();
                        }
                    }
                    else if (((Slider)sender).Name == "SenSlider")
                    {
                        // The linked slider writes the same byte to both the X and the Y offset of
                        // the slot, keeping the pair equal so the single TnXY box stays correct.
                        XY.Margin = new Thickness(80 + (((Slider)sender).Value - 1) * 6.6, 214, 0, 0);
                        XY.Content = ChangeWhat * 50;
                        if (Panel.GetZIndex(D1) == 1)
                        {
                            BProfileData[7 + 256 * MainPage.Define.NowProfile] = ChangeWhat; BProfileData[8 + 256 * MainPage.Define.NowProfile] = ChangeWhat; T1XY.Text = (XY.Content).ToString();
                        }
                        else if (Panel.GetZIndex(D2) == 1)
                        {
                            BProfileData[9 + 256 * MainPage.Define.NowProfile] = ChangeWhat; BProfileData[10 + 256 * MainPage.Define.NowProfile] = ChangeWhat; T2XY.Text = (XY.Content).ToString();
                        }
                        else if (Panel.GetZIndex(D3) == 1)
                        {
                            BProfileData[11 + 256 * MainPage.Define.NowProfile] = ChangeWhat; BProfileData[12 + 256 * MainPage.Define.NowProfile] = ChangeWhat; T3XY.Text = (XY.Content).ToString();
                        }
                        else if (Panel.GetZIndex(D4) == 1)
                        {
                            BProfileData[13 + 256 * MainPage.Define.NowProfile] = ChangeWhat; BProfileData[14 + 256 * MainPage.Define.NowProfile] = ChangeWhat; T4XY.Text = (XY.Content).ToString();
                        }
                    }
                }
                ApplyB.IsEnabled = true;
            }
        }
        /// <summary>
        /// Shared handler for P125, P250, P500, P1000 and the SON/SOFF pair, chosen by Name. It
        /// writes only while Window.IsActive, so the checks made during construction leave byte 0
        /// alone.
        /// </summary>
        private void P125_Checked(object sender, RoutedEventArgs e)
        {
            if (IsActive)
            {
                string BNowSwitchButton = Convert.ToString(BProfileData[0 + 256 * MainPage.Define.NowProfile], 2);
                if (BNowSwitchButton.Length < 8)
                {
                    int Zero = 0;
                    while (BNowSwitchButton.Length < 8)
                    {
                        BNowSwitchButton = "0" + BNowSwitchButton; Zero++;
                    }
                }
                if (((RadioButton)sender).Name == "P125")
                {//125
                    // Polling replaces the low nibble with a single set bit and keeps the high
                    // nibble. Example: byte 0x12 with P125 chosen becomes "0001" + "1000" = 0x18.
                    BProfileData[0 + 256 * MainPage.Define.NowProfile] = Convert.ToByte(BNowSwitchButton.Substring(0, 4) + "1000", 2);
                }
                else if (((RadioButton)sender).Name == "P250")
                {//250
                    BProfileData[0 + 256 * MainPage.Define.NowProfile] = Convert.ToByte(BNowSwitchButton.Substring(0, 4) + "0100", 2);
                }
                else if (((RadioButton)sender).Name == "P500")
                {//500
                    BProfileData[0 + 256 * MainPage.Define.NowProfile] = Convert.ToByte(BNowSwitchButton.Substring(0, 4) + "0010", 2);
                }
                else if (((RadioButton)sender).Name == "P1000")
                {//1000
                    BProfileData[0 + 256 * MainPage.Define.NowProfile] = Convert.ToByte(BNowSwitchButton.Substring(0, 4) + "0001", 2);
                }
                else if (((RadioButton)sender).Name == "SON")
                {//SON
                    // SON sets character 3, which is bit 4, and keeps the other seven bits.
                    BProfileData[0 + 256 * MainPage.Define.NowProfile] = Convert.ToByte(BNowSwitchButton.Substring(0, 3) + "1" + BNowSwitchButton.Substring(4, 4), 2);
                }
                else if (((RadioButton)sender).Name == "SOFF")
                {//SOFF
                    // Turning the switch off needs confirmation from a modal Warning dialog owned
                    // by this window; only DialogResult true clears bit 4.
                    Warning.Warning WarningM = new Warning.Warning("Warning!", "Turning OFF the sensor will disable current mouse movement. Ensure you have another mouse before disabling.") { Owner = this };
                    WarningM.ShowDialog();
                    if (WarningM.DialogResult == true)
                    {
                        BProfileData[0 + 256 * MainPage.Define.NowProfile] = Convert.ToByte(BNowSwitchButton.Substring(0, 3) + "0" + BNowSwitchButton.Substring(4, 4), 2);
                    }
                    else
                    {
                        // Declining rechecks SON, which re-enters this handler and writes bit 4 =
                        // 1, the value the byte already had.
                        SON.IsChecked = true;
                    }
                }
                ApplyB.IsEnabled = true;
            }
        }

        /// <summary>
        /// Rounds the slider to a whole number and stores 134 + 2 * value in byte 2, the inverse of
        /// the initData mapping. Value 0 gives 134 (low seven bits 6), and value 4 gives 142. The
        /// assignment re-enters once with an unchanged value, and the null check covers calls made
        /// before initData creates the buffer.
        /// </summary>
        private void LiftOFFSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (BProfileData != null)
            {
                LiftOFFSlider.Value = Convert.ToInt16(LiftOFFSlider.Value);
                BProfileData[2 + 256 * MainPage.Define.NowProfile] = (byte)(134 + LiftOFFSlider.Value * 2);
            }
            ApplyB.IsEnabled = true;
        }

        //外部輸入鍵盤轉 0 - 5000 區間
        private void T1X_KeyDown(object sender, KeyEventArgs e)
        {
            // Every key except the ten top-row digit keys and the ten number-pad digit keys is
            // marked handled at this handler.
            if (e.Key != Key.D0 && e.Key != Key.D1 && e.Key != Key.D2 && e.Key != Key.D3 && e.Key != Key.D4 && e.Key != Key.D5 && e.Key != Key.D6
            && e.Key != Key.D7 && e.Key != Key.D8 && e.Key != Key.D9 && e.Key != Key.NumPad0 && e.Key != Key.NumPad1 && e.Key != Key.NumPad2
            && e.Key != Key.NumPad3 && e.Key != Key.NumPad4 && e.Key != Key.NumPad5 && e.Key != Key.NumPad6 && e.Key != Key.NumPad7 && e.Key != Key.NumPad8
            && e.Key != Key.NumPad9)
            {
                e.Handled = true;
            }
        }//0 ~ 5000
        /// <summary>
        /// Shared text handler for the separate X and Y boxes. It trims input to four characters
        /// and caps it at 5000, and setting Text here re-enters the handler once with the corrected
        /// text. Empty or non-numeric text makes Convert.ToInt32 throw, and that is ignored.
        /// </summary>
        private void T1X_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (((TextBox)sender).Text.Length > 4)
            {
                ((TextBox)sender).Text = ((TextBox)sender).Text.Remove(4);
            }
            try
            {
                if (Convert.ToInt32(((TextBox)sender).Text) > 5000)
                {
                    ((TextBox)sender).Text = "5000";
                }
            }
            catch (SystemException)
            {
            }
            //更動dpi嚕
            if (windowisactive)//防範更改數值時產生循環傳送封包問題
            {
                // A name containing "X" drives SenSliderX and any other name drives SenSliderY.
                // The text is divided by 100 with integer division, so both "1600" and "1650" set
                // the slider to 16.
                if (((TextBox)sender).Name.Contains("X"))
                {
                    try
                    {
                        this.SenSliderX.Value = Convert.ToInt32(((TextBox)sender).Text) / 100;
                    }
                    catch (SystemException) { }
                }
                else
                {
                    try
                    {
                        this.SenSliderY.Value = Convert.ToInt32(((TextBox)sender).Text) / 100;
                    }
                    catch (SystemException) { }
                }
            }
            ((TextBox)sender).Select(((TextBox)sender).Text.Length, 0);
        }

        /// <summary>
        /// Clicking a box whose slot is not raised first selects that slot by calling
        /// D1_MouseLeftButtonUp with the slot grid as sender. It then gives focus back to the
        /// clicked box so typing continues there.
        /// </summary>
        private void T1X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(D1) == 0)
            {
                this.D1_MouseLeftButtonUp(D1, e);
                ((Control)sender).Focus();
            }
        }//設定ZINDEX 與 ISENABLE比較，發現ZINDEX不會影響CONTROL進行(ISENABLE會影響)，但ZINDEX會影響到OVERLAYER，故若想要切換用ZINDEX機制

        /// <summary>
        /// Same as T1X_PreviewMouseLeftButtonUp, for D2; the T3X and T4X handlers below do the same
        /// for D3 and D4.
        /// </summary>
        private void T2X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {//2015/3/2-1:47分 目前支援，各自獨立不互相干擾
            if (Panel.GetZIndex(D2) == 0)
            {
                this.D1_MouseLeftButtonUp(D2, e);
                ((Control)sender).Focus();
            }
        }

        private void T3X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(D3) == 0)
            {
                this.D1_MouseLeftButtonUp(D3, e);
                ((Control)sender).Focus();
            }
        }

        private void T4X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)//2015/3/2 支援，各自獨立不互相干擾
        {
            if (Panel.GetZIndex(D4) == 0)
            {
                this.D1_MouseLeftButtonUp(D4, e);
                ((Control)sender).Focus();
            }
        }

        //不是 LOGO 時
        private void T1XY_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Counterpart of T1X_TextChanged for the combined boxes, with the same four-character
            // and 5000 limits. It drives SenSlider, which then writes the same byte to both axes
            // of the raised slot.
            if (((TextBox)sender).Text.Length > 4)
            {
                ((TextBox)sender).Text = ((TextBox)sender).Text.Remove(4);
            }
            try
            {
                if (Convert.ToInt32(((TextBox)sender).Text) > 5000)
                {
                    ((TextBox)sender).Text = "5000";
                }
            }
            catch (SystemException)
            {

            }
            //更動dpi嚕
            if (windowisactive)//防範更改數值時產生循環傳送封包問題
            {
                try
                {
                    this.SenSlider.Value = Convert.ToInt32(((TextBox)sender).Text) / 100;
                }
                catch (SystemException) { }
            }
            ((TextBox)sender).Select(((TextBox)sender).Text.Length, 0);
        }

        /// <summary>
        /// Shows the per-axis slider panel. With windowisactive up, it seeds both axis sliders from
        /// SenSlider, and any real change is stored through SenSlider_ValueChanged. It then
        /// switches the raised slot's display to the separate X and Y boxes and enables Apply.
        /// </summary>
        private void LinkB2_Checked(object sender, RoutedEventArgs e)
        {
            SenSliderGrid.Visibility = System.Windows.Visibility.Visible;
            SenSlider.Visibility = System.Windows.Visibility.Hidden;
            XY.Visibility = System.Windows.Visibility.Hidden;
            if (windowisactive)
            {
                this.SenSliderX.Value = this.SenSlider.Value;
                this.SenSliderY.Value = this.SenSlider.Value;
            }
            if (Panel.GetZIndex(D1) == 1)
            {
                this.T1X.Visibility = System.Windows.Visibility.Visible;
                this.T1Y.Visibility = System.Windows.Visibility.Visible;
                this.LT1X.Visibility = System.Windows.Visibility.Visible;
                this.LT1Y.Visibility = System.Windows.Visibility.Visible;
                this.T1X.IsEnabled = true;
                this.T1Y.IsEnabled = true;
                this.LT1X.IsEnabled = true;
                this.LT1Y.IsEnabled = true;
                this.T1XY.Visibility = System.Windows.Visibility.Hidden;
                this.T1XY.IsEnabled = false;
            }
            else if (Panel.GetZIndex(D2) == 1)
            {
                this.T2X.Visibility = System.Windows.Visibility.Visible;
                this.T2Y.Visibility = System.Windows.Visibility.Visible;
                this.LT2X.Visibility = System.Windows.Visibility.Visible;
                this.LT2Y.Visibility = System.Windows.Visibility.Visible;
                this.T2X.IsEnabled = true;
                this.T2Y.IsEnabled = true;
                this.LT2X.IsEnabled = true;
                this.LT2Y.IsEnabled = true;
                this.T2XY.Visibility = System.Windows.Visibility.Hidden;
                this.T2XY.IsEnabled = false;
            }
            else if (Panel.GetZIndex(D3) == 1)
            {
                this.T3X.Visibility = System.Windows.Visibility.Visible;
                this.T3Y.Visibility = System.Windows.Visibility.Visible;
                this.LT3X.Visibility = System.Windows.Visibility.Visible;
                this.LT3Y.Visibility = System.Windows.Visibility.Visible;
                this.T3X.IsEnabled = true;
                this.T3Y.IsEnabled = true;
                this.LT3X.IsEnabled = true;
                this.LT3Y.IsEnabled = true;
                this.T3XY.Visibility = System.Windows.Visibility.Hidden;
                this.T3XY.IsEnabled = false;
            }
            else if (Panel.GetZIndex(D4) == 1)
            {
                this.T4X.Visibility = System.Windows.Visibility.Visible;
                this.T4Y.Visibility = System.Windows.Visibility.Visible;
                this.LT4X.Visibility = System.Windows.Visibility.Visible;
                this.LT4Y.Visibility = System.Windows.Visibility.Visible;
                this.T4X.IsEnabled = true;
                this.T4Y.IsEnabled = true;
                this.LT4X.IsEnabled = true;
                this.LT4Y.IsEnabled = true;
                this.T4XY.Visibility = System.Windows.Visibility.Hidden;
                this.T4XY.IsEnabled = false;
            }
            ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Switches back to the single linked slider and the combined TnXY box of the raised slot.
        /// With windowisactive up, it first forces the linked value into both bytes of the pair.
        /// </summary>
        private void LinkB2_Unchecked(object sender, RoutedEventArgs e)
        {
            SenSliderGrid.Visibility = System.Windows.Visibility.Hidden;
            SenSlider.Visibility = System.Windows.Visibility.Visible;
            XY.Visibility = System.Windows.Visibility.Visible;
            if (windowisactive)
            {
                // If the linked slider already differs from SenSliderX, one assignment moves it,
                // and the change handler writes X's value into both bytes.
                if (SenSlider.Value != SenSliderX.Value)
                {//異常判斷,基本上不太可能出現這情況,但把數值相同的放一起時
                    SenSlider.Value = SenSliderX.Value;
                }
                else
                {
                    // When the values are already equal, a plain assignment raises no change event
                    // and the Y byte could stay different. The slider is therefore stepped one
                    // unit away and back, writing twice and ending on X's value. Example: both 16
                    // become 17 (byte 34) and then 16 (byte 32 in both offsets). At the Maximum it
                    // steps down instead, since a step up would be coerced to no change.
                    if (SenSlider.Value == SenSlider.Minimum)//表示最低優先,這時候再誘發UNCheck的時候,會載入最小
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


            }
            // Only the raised slot switches to the combined box; the other slots keep whatever
            // form UpdateDPIUIValue gave them.
            if (Panel.GetZIndex(D1) == 1)
            {
                this.T1X.Visibility = System.Windows.Visibility.Hidden;
                this.T1Y.Visibility = System.Windows.Visibility.Hidden;
                this.LT1X.Visibility = System.Windows.Visibility.Hidden;
                this.LT1Y.Visibility = System.Windows.Visibility.Hidden;
                this.T1X.IsEnabled = false;
                this.T1Y.IsEnabled = false;
                this.LT1X.IsEnabled = false;
                this.LT1Y.IsEnabled = false;
                this.T1XY.Visibility = System.Windows.Visibility.Visible;
                this.T1XY.IsEnabled = true;
            }
            else if (Panel.GetZIndex(D2) == 1)
            {
                this.T2X.Visibility = System.Windows.Visibility.Hidden;
                this.T2Y.Visibility = System.Windows.Visibility.Hidden;
                this.LT2X.Visibility = System.Windows.Visibility.Hidden;
                this.LT2Y.Visibility = System.Windows.Visibility.Hidden;
                this.T2X.IsEnabled = false;
                this.T2Y.IsEnabled = false;
                this.LT2X.IsEnabled = false;
                this.LT2Y.IsEnabled = false;
                this.T2XY.Visibility = System.Windows.Visibility.Visible;
                this.T2XY.IsEnabled = true;
            }
            else if (Panel.GetZIndex(D3) == 1)
            {
                this.T3X.Visibility = System.Windows.Visibility.Hidden;
                this.T3Y.Visibility = System.Windows.Visibility.Hidden;
                this.LT3X.Visibility = System.Windows.Visibility.Hidden;
                this.LT3Y.Visibility = System.Windows.Visibility.Hidden;
                this.T3X.IsEnabled = false;
                this.T3Y.IsEnabled = false;
                this.LT3X.IsEnabled = false;
                this.LT3Y.IsEnabled = false;
                this.T3XY.Visibility = System.Windows.Visibility.Visible;
                this.T3XY.IsEnabled = true;
            }
            else if (Panel.GetZIndex(D4) == 1)
            {
                this.T4X.Visibility = System.Windows.Visibility.Hidden;
                this.T4Y.Visibility = System.Windows.Visibility.Hidden;
                this.LT4X.Visibility = System.Windows.Visibility.Hidden;
                this.LT4Y.Visibility = System.Windows.Visibility.Hidden;
                this.T4X.IsEnabled = false;
                this.T4Y.IsEnabled = false;
                this.LT4X.IsEnabled = false;
                this.LT4Y.IsEnabled = false;
                this.T4XY.Visibility = System.Windows.Visibility.Visible;
                this.T4XY.IsEnabled = true;
            }
            ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Writes only while Window.IsActive. The value is rounded and stored as 128 + value, so -3
        /// becomes 125. Math.Round rounds halves to even by default, and the assignment re-enters
        /// once with a value that is already whole.
        /// </summary>
        private void ASlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (IsActive)
            {
                ASlider.Value = Math.Round(ASlider.Value, 0);//讓他四捨五入
                BProfileData[1 + 256 * MainPage.Define.NowProfile] = (byte)(128 + ASlider.Value);
                ApplyB.IsEnabled = true;
            }
        }

        /// <summary>
        /// Same pattern as ASlider, but the rounded value is stored directly in byte 3 with no
        /// offset.
        /// </summary>
        private void BSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (IsActive)
            {
                BSlider.Value = Math.Round(BSlider.Value, 0);
                BProfileData[3 + 256 * MainPage.Define.NowProfile] = (byte)(BSlider.Value);
                ApplyB.IsEnabled = true;
            }
        }

        /// <summary>
        /// Restores full opacity on activation. It always does so when this window owns no windows;
        /// otherwise it does so only once the first owned window has a DialogResult, or when
        /// reading that result throws.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)//如果此時Owner也有一個Activited的自定義訊息function的話
        {
            if (this.OwnedWindows.Count > 0)
            {
                try
                {
                    if (this.OwnedWindows[0].DialogResult.HasValue)//表示回收了IsEnabled的訊息 這個過程之所以需要這樣是因為要避免IsEnabled後不能回傳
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
        }

        private void T1X_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Leaves the press unhandled so it keeps routing to the text box.
            e.Handled = false;
        }
    }
}
