/*
 * Lets the user edit the sensitivity-stage and polling settings of one profile in a byte array,
 * and sets a lift-off value on the device directly. The constructor copies the supplied bytes and
 * decodes the profile's first byte (at 80 * MainPage.Define.NowProfile) into the level list, the
 * stage grids D1–D4, the polling radio buttons and the sliders. Edits from sliders, text boxes,
 * grids and the link toggle are written back into the working array BProfileData, and the
 * windowisactive flag stops those handlers from writing while the UI is being filled. Apply copies
 * the working array into BProfileRawData and sends a command, OK copies it into
 * EEPROM.EEPROMAddress.ProfileData and sends another command, and Cancel copies that EEPROM array
 * back over the working one. A window-message hook reloads everything from the EEPROM array when
 * certain wParam values arrive.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Windows.Interop;
using System.Management;
using PritaTix.MainPage;

namespace PritaTix.WindowControl.L10M
{
    /// <summary>
    /// LevelSetting.xaml 的互動邏輯
    /// </summary>
    public partial class LevelSetting : System.Windows.Window
    {
        /// <summary>
        /// Last pointer position relative to this window, refreshed on every MouseMove and read on
        /// left-button-down to decide whether the press starts a window drag.
        /// </summary>
        Point WindowMouseXY = new Point(0, 0);
        /// <summary>
        /// Working copy that every handler edits. Per profile p the base is 80 * p: byte base+0
        /// packs level count (top 3 bits), polling code (next 2) and active stage (low 3). Bytes
        /// base+1..4 hold stage 1–4 X values and base+6..9 the matching Y values.
        /// </summary>
        private byte[] BProfileData;
        /// <summary>
        /// Second copy taken at load and refreshed only when Apply is pressed; Cancel and OK do not
        /// touch it.
        /// </summary>
        private byte[] BProfileRawData;
        /// <summary>
        /// White brush passed to MainPage.LabelSet.BackGround whenever the Apply label's image is
        /// swapped on hover.
        /// </summary>
        System.Windows.Media.SolidColorBrush Color1 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        /// <summary>
        /// When false, the slider, text and link handlers skip writing into BProfileData.
        /// UpdateDPIUIValue and D1_MouseLeftButtonUp clear it while they set controls, and set it
        /// again just before the final slider value.
        /// </summary>
        bool windowisactive = false;

        private void PathUIString()
        {
            // Hands the children of the MainG grid to MainPage.Functions.PathUIString. It must run
            // after InitializeComponent, which creates MainG.
            MainPage.Functions.PathUIString(MainG.Children);
        }

        /// <summary>
        /// Order matters: InitializeComponent creates the named controls that PathUIString and
        /// initData touch. A null Data throws in initData when Data.Length is read.
        /// </summary>
        public LevelSetting(byte[] Data)
        {
            InitializeComponent();
            this.PathUIString();
            initData(Data);
        }

        /// <summary>
        /// Decodes the profile's first byte into the stage grid z-order and the level list
        /// selection, then refreshes the stage values for the active stage.
        /// </summary>
        private void SwitchDPI()
        {
            // Convert.ToString(byte, 2) drops leading zeros, so the loop below left-pads to
            // exactly 8 characters. For example 97 gives "1100001", which becomes "01100001".
            string CDPI = Convert.ToString(BProfileData[80 * MainPage.Define.NowProfile], 2);
            if (CDPI.Length < 8)
            {
                int n = 0;
                while (true)
                {
                    if (CDPI.Length >= 8) break;
                    CDPI = "0" + CDPI;
                    n++;
                }
            }

            // Characters 5–7 are the active stage. "001" = 1 selects D2. The grid with z-index 1
            // is treated as the active stage by every other handler.
            string SDPI = CDPI.Substring(5, 3);
            
            // Codes 4–7 match no case and leave the z-order as it was.
            switch (Convert.ToInt32(SDPI, 2))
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


            // Characters 0–2 are the level count code. 1–4 map to list index 0–3, so "011" = 3
            // selects index 2. Codes 0 and 5–7 leave the selection unchanged.
            switch (Convert.ToInt32(CDPI.Substring(0, 3), 2))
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

            //更新DPI UI數值
            UpdateDPIUIValue(Convert.ToByte(SDPI, 2));
        }

        /// <summary>
        /// Loads a profile array: copies it twice, decodes the first byte, sets the polling radio
        /// button, then reads the lift-off value from the device. It runs at construction and again
        /// from WndProc, so it also discards unsaved edits.
        /// </summary>
        private void initData(byte[] Data)
        {
            // Both arrays are fresh copies sized to Data, so later edits never change the caller's
            // array.
            BProfileData = new byte[Data.Length];
            BProfileRawData = new byte[Data.Length];

            for (int n = 0; n < Data.Length; n++)
            {
                BProfileData[n] = Data[n];
                BProfileRawData[n] = Data[n];
            }

            // SwitchDPI runs before the polling radio button is set. A Checked handler on that
            // button then rebuilds the byte from the stage and level bits already decoded.
            SwitchDPI();

            //DPI
            string CDPI = Convert.ToString(BProfileData[80 * MainPage.Define.NowProfile], 2);
            if(CDPI.Length < 8)
            {
                int n = 0;
                while (true)
                {
                    if (CDPI.Length >= 8) break;
                    CDPI = "0" + CDPI;
                    n++;
                }
            }
            
            // Characters 3–4 are the polling code: 0 → P1000, 1 → P500, 2 → P250, 3 → P125. For
            // "01100001" the code is "00", so P1000 is checked.
            switch (Convert.ToByte(CDPI.Substring(3, 2), 2))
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

            //Lift OFF Distance
            MainPage.Functions.SetFeature(new byte[] { 0, 0xDF, 0x8E, 0, 0 }, MainPage.Define.MouseDevice, 9);
            // The SetFeature call above is sent first, and its reply is then read with GetFeature
            // from the same device and argument 9.
            byte[] Buffer = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
            // Only the low hex digit of Buffer[2] is used. For example 0x27 formats as "27" and
            // gives "7", so the slider is set to 7.
            string str = string.Format("{0:X2}", Buffer[2]);
            string a = str.Substring(1, 1);

            // Digits 0–4 put the slider at its Minimum. Digits 5–F are used as the slider value
            // itself.
            if (Convert.ToInt16(a, 16) < 0x5)
            {
                LiftOFFSlider.Value = LiftOFFSlider.Minimum;
            }
            else if (Convert.ToInt16(a, 16) > 0xf)
            {
                LiftOFFSlider.Value = LiftOFFSlider.Maximum;
            }
            else
            {
                LiftOFFSlider.Value = Convert.ToInt16(a, 16);
            }

        }

        /// <summary>
        /// Refreshes text boxes for all four stages from BProfileData, then loads the sliders for
        /// stage c (0–3). For any other c no slider is touched and windowisactive stays false.
        /// </summary>
        private void UpdateDPIUIValue(int c)
        {
            // Cleared first so the slider, text and link handlers triggered below do not write
            // half-set values back into BProfileData.
            windowisactive = false;
            #region Check DPI(X,Y) is Rerlationship
            //1st
            if (BProfileData[1 + 80 * MainPage.Define.NowProfile] == BProfileData[6 + 80 * MainPage.Define.NowProfile])
            {
                // Equal X and Y bytes mean the stage is linked. Its single TnXY box is shown and
                // enabled, and the separate X/Y boxes and their labels are hidden and disabled.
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
                // Different X and Y bytes show the separate X/Y boxes and hide the combined box.
                // Stages 2–4 below repeat this with bytes base+2/7, base+3/8 and base+4/9.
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
            //2nd
            if (BProfileData[2 + 80 * MainPage.Define.NowProfile] == BProfileData[7 + 80 * MainPage.Define.NowProfile])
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
            //3rd
            if (BProfileData[3 + 80 * MainPage.Define.NowProfile] == BProfileData[8 + 80 * MainPage.Define.NowProfile])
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
            //4th
            if (BProfileData[4 + 80 * MainPage.Define.NowProfile] == BProfileData[9 + 80 * MainPage.Define.NowProfile])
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

            //DPI數值UI
            T1X.Text = (BProfileData[1 + 80 * MainPage.Define.NowProfile] * 50).ToString();
            // Each box shows the stored byte × 50. A byte of 32 displays "1600".
            T1Y.Text = (BProfileData[6 + 80 * MainPage.Define.NowProfile] * 50).ToString();
            T1XY.Text = (BProfileData[1 + 80 * MainPage.Define.NowProfile] * 50).ToString();

            T2X.Text = (BProfileData[2 + 80 * MainPage.Define.NowProfile] * 50).ToString();
            T2Y.Text = (BProfileData[7 + 80 * MainPage.Define.NowProfile] * 50).ToString();
            T2XY.Text = (BProfileData[2 + 80 * MainPage.Define.NowProfile] * 50).ToString();

            T3X.Text = (BProfileData[3 + 80 * MainPage.Define.NowProfile] * 50).ToString();
            T3Y.Text = (BProfileData[8 + 80 * MainPage.Define.NowProfile] * 50).ToString();
            T3XY.Text = (BProfileData[3 + 80 * MainPage.Define.NowProfile] * 50).ToString();

            T4X.Text = (BProfileData[4 + 80 * MainPage.Define.NowProfile] * 50).ToString();
            T4Y.Text = (BProfileData[9 + 80 * MainPage.Define.NowProfile] * 50).ToString();
            T4XY.Text = (BProfileData[4 + 80 * MainPage.Define.NowProfile] * 50).ToString();
            #endregion

            #region DPI滑動條數值
            // Only the stage c passed in gets its sliders loaded. The four cases differ only in
            // which X/Y byte pair they read.
            switch (c)
            {
                case 0:
                    if (BProfileData[1 + 80 * MainPage.Define.NowProfile] == BProfileData[6 + 80 * MainPage.Define.NowProfile])
                    {
                        // Setting true then false guarantees a real change ending unchecked, so
                        // LinkB2_Unchecked always runs and shows the combined slider, even if
                        // LinkB2 was already unchecked. windowisactive is still false, so that
                        // handler does not copy slider values.
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;

                        // Re-enabled before the assignment so SenSlider_ValueChanged writes the
                        // value back and updates the XY label.
                        windowisactive = true;
                        // Integer division: a byte of 32 puts the slider at 16, and the slider
                        // handler then shows 1600.
                        SenSlider.Value = BProfileData[1 + 80 * MainPage.Define.NowProfile] / 2;
                    }
                    else
                    {
                        // Separate X/Y mode shows the two-slider grid and hides the combined
                        // slider and its label.
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        // Setting false then true guarantees LinkB2_Checked runs for the separate
                        // X/Y layout.
                        LinkB2.IsChecked = true;

                        windowisactive = true;
                        SenSliderX.Value = BProfileData[1 + 80 * MainPage.Define.NowProfile] / 2;
                        SenSliderY.Value = BProfileData[6 + 80 * MainPage.Define.NowProfile] / 2;
                    }
                    break;
                case 1:
                    if (BProfileData[2 + 80 * MainPage.Define.NowProfile] == BProfileData[7 + 80 * MainPage.Define.NowProfile])
                    {
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;
                        
                        windowisactive = true;
                        SenSlider.Value = BProfileData[2 + 80 * MainPage.Define.NowProfile] / 2;
                    }
                    else
                    {
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;
                        
                        windowisactive = true;
                        SenSliderX.Value = BProfileData[2 + 80 * MainPage.Define.NowProfile] / 2;
                        SenSliderY.Value = BProfileData[7 + 80 * MainPage.Define.NowProfile] / 2;
                    }
                    break;
                case 2:
                    if (BProfileData[3 + 80 * MainPage.Define.NowProfile] == BProfileData[8 + 80 * MainPage.Define.NowProfile])
                    {
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;
                        
                        windowisactive = true;
                        SenSlider.Value = BProfileData[3 + 80 * MainPage.Define.NowProfile] / 2;
                    }
                    else
                    {
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;
                        
                        windowisactive = true;
                        SenSliderX.Value = BProfileData[3 + 80 * MainPage.Define.NowProfile] / 2;
                        SenSliderY.Value = BProfileData[8 + 80 * MainPage.Define.NowProfile] / 2;
                    }
                    break;
                case 3:
                    if (BProfileData[4 + 80 * MainPage.Define.NowProfile] == BProfileData[9 + 80 * MainPage.Define.NowProfile])
                    {
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;
                        
                        windowisactive = true;
                        SenSlider.Value = BProfileData[4 + 80 * MainPage.Define.NowProfile] / 2;
                    }
                    else
                    {
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;
                        
                        windowisactive = true;
                        SenSliderX.Value = BProfileData[4 + 80 * MainPage.Define.NowProfile] / 2;
                        SenSliderY.Value = BProfileData[9 + 80 * MainPage.Define.NowProfile] / 2;
                    }
                    break;
            }
            #endregion
        }

        /// <summary>
        /// Window-message hook added in Window_Loaded. On message 0xff with wParam 0x1A4 or 0x2A4
        /// it reloads the dialog from EEPROM.EEPROMAddress.ProfileData.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (Msg == 0xff)
            {
                string HIWORD = string.Format("{0:X8}", (Int32)lParam);
                Int32 LOWORD = (Int32)wParam;

                // initData overwrites both BProfileData and BProfileRawData, so any unsaved edits
                // in the dialog are lost.
                if (LOWORD == 0x1A4 || LOWORD == 0x2A4)
                {
                    initData(EEPROM.EEPROMAddress.ProfileData);
                }
            }
            // handled is never set, so every message still goes on to normal window processing.
            return IntPtr.Zero;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The hook needs the native window handle, which exists only once the window is
            // loaded. That is why it is added here and not in the constructor.
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            source.AddHook(WndProc);

            windowisactive = true;

            // Handlers run during construction (level list, grids, polling buttons) enable Apply.
            // Disabling it here makes the dialog open with Apply off until the user changes
            // something.
            ApplyB.IsEnabled = false;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Uses the position recorded by Window_MouseMove. Only presses inside the top
                // strip (x < 545, y < 33) start a window drag.
                Point rp = WindowMouseXY;

                if (rp.X < 545 && rp.Y < 33)
                {
                    DragMove();
                }
            }
            catch (InvalidOperationException) { }
        }

        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            WindowMouseXY = Mouse.GetPosition(this);
        }

        private void ApplyB_MouseEnter(object sender, MouseEventArgs e)
        {
            // Swaps the Apply label's background image on hover. The leave handler below restores
            // the OFF image.
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), Color1);
        }

        private void ApplyB_MouseLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), Color1);
        }

        private void ApplyB_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the press handled so it stops routing up to the window and does not start a
            // drag.
            e.Handled = true;
        }

        /// <summary>
        /// Discards edits by copying the EEPROM array back over the working copy, then closes the
        /// dialog with a false result. No command is sent, and lift-off changes already sent to the
        /// device are not reverted.
        /// </summary>
        private void CancelB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //回復到工作區
            for (int n = 0; n < BProfileData.Length; n++)
            {
                // The loop runs over BProfileData's length, so the EEPROM array must be at least
                // that long.
                if (BProfileData[n] != EEPROM.EEPROMAddress.ProfileData[n])
                {
                    BProfileData[n] = EEPROM.EEPROMAddress.ProfileData[n];
                }
            }
            
            //關閉視窗
            DialogResult = false;
        }

        /// <summary>
        /// Copies every changed byte of the working copy into EEPROM.EEPROMAddress.ProfileData,
        /// sends a command whose third byte is 0x00, and closes the dialog with a true result.
        /// </summary>
        private void OKB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //回寫到EEPROM
            for (int n = 0; n < BProfileData.Length; n++)
            {
                // Only differing bytes are written. The result is the same as a full copy over
                // BProfileData's length.
                if (BProfileData[n] != EEPROM.EEPROMAddress.ProfileData[n])
                {
                    EEPROM.EEPROMAddress.ProfileData[n] = BProfileData[n];
                }
            }

            //更新EEPROM
            MainPage.Functions.SetFeature(new byte[] { 0, 0xC4, 0x00, 0 }, MainPage.Define.MouseDevice, 9);

            //關閉視窗
            DialogResult = true;
        }

        /// <summary>
        /// Records the current working copy in BProfileRawData and sends a command whose third byte
        /// is 0x01. The EEPROM array is left unchanged and the dialog stays open.
        /// </summary>
        private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //寫到工作區
            for (int n = 0; n < BProfileData.Length; n++)
            {
                if (BProfileData[n] != BProfileRawData[n])
                {
                    BProfileRawData[n] = BProfileData[n];
                }
            }

            // Identical to OK's command except for the third byte.
            MainPage.Functions.SetFeature(new byte[] { 0, 0xC4, 0x01, 0 }, MainPage.Define.MouseDevice, 9);
        }

        /// <summary>
        /// Handles a new level count. It rewrites the top 3 bits of the profile's first byte, pulls
        /// the active stage back into range, shows only the grids for the enabled stages, and
        /// reloads the sliders for the resulting stage.
        /// </summary>
        private void DLEVELS_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string CDPI = Convert.ToString(BProfileData[80 * MainPage.Define.NowProfile], 2);
            if (CDPI.Length < 8)
            {
                int n = 0;
                while (true)
                {
                    if (CDPI.Length >= 8) break;
                    CDPI = "0" + CDPI;
                    n++;
                }
            }
            string DPI;
            string DPIS;

            // Splits the padded byte into the stage bits (DPI) and the polling bits (DPIS). The
            // polling bits are written back unchanged.
            DPI = CDPI.Substring(5, 3);
            DPIS = CDPI.Substring(3, 2);

            // Index k allows stages 0..k. For example "10000011" (four levels, stage 3) with index
            // 1 picked: stage 3 > 1, so the stage becomes "001" and the byte becomes
            // "010"+"00"+"001" = 0x41. Index -1 matches no case and leaves the byte as it was.
            switch (DLEVELS.SelectedIndex)
            {
                case 0:
                    //NEW
                    if(Convert.ToInt16(DPI, 2) > 0)
                    {
                        // The active stage was beyond the new count, so it moves to the highest
                        // allowed stage. Otherwise the z-order is kept as is.
                        Panel.SetZIndex(D1, 1);
                        Panel.SetZIndex(D2, 0);
                        Panel.SetZIndex(D3, 0);
                        Panel.SetZIndex(D4, 0);

                        DPI = "000";
                    }

                    //SET
                    CDPI = "001" + DPIS + DPI;
                    // Level code is k + 1, followed by the polling bits and the possibly clamped
                    // stage.
                    BProfileData[80 * MainPage.Define.NowProfile] = Convert.ToByte(CDPI, 2);

                    //UI
                    D1.Visibility = Visibility.Visible;
                    // Grids up to the selected count are visible and the rest hidden. Case 3 shows
                    // all four.
                    D2.Visibility = Visibility.Hidden;
                    D3.Visibility = Visibility.Hidden;
                    D4.Visibility = Visibility.Hidden;
                    break;
                case 1:
                    //NEW
                    if (Convert.ToInt16(DPI, 2) > 1)
                    {
                        Panel.SetZIndex(D1, 0);
                        Panel.SetZIndex(D2, 1);
                        Panel.SetZIndex(D3, 0);
                        Panel.SetZIndex(D4, 0);

                        DPI = "001";
                    }

                    //SET
                    CDPI = "010" + DPIS + DPI;
                    BProfileData[80 * MainPage.Define.NowProfile] = Convert.ToByte(CDPI, 2);

                    //UI
                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Visible;
                    D3.Visibility = Visibility.Hidden;
                    D4.Visibility = Visibility.Hidden;
                    break;
                case 2:
                    //NEW
                    if (Convert.ToInt16(DPI, 2) > 2)
                    {
                        Panel.SetZIndex(D1, 0);
                        Panel.SetZIndex(D2, 0);
                        Panel.SetZIndex(D3, 1);
                        Panel.SetZIndex(D4, 0);

                        DPI = "010";
                    }

                    //SET
                    CDPI = "011" + DPIS + DPI;
                    BProfileData[80 * MainPage.Define.NowProfile] = Convert.ToByte(CDPI, 2);

                    //UI
                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Visible;
                    D3.Visibility = Visibility.Visible;
                    D4.Visibility = Visibility.Hidden;
                    break;
                case 3:
                    //NEW
                    if (Convert.ToInt16(DPI, 2) > 3)
                    {
                        Panel.SetZIndex(D1, 0);
                        Panel.SetZIndex(D2, 0);
                        Panel.SetZIndex(D3, 0);
                        Panel.SetZIndex(D4, 1);

                        DPI = "011";
                    }

                    //SET
                    CDPI = "100" + DPIS + DPI;
                    BProfileData[80 * MainPage.Define.NowProfile] = Convert.ToByte(CDPI, 2);

                    //UI
                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Visible;
                    D3.Visibility = Visibility.Visible;
                    D4.Visibility = Visibility.Visible;
                    break;
            }

            //更新DPI UI數值
            UpdateDPIUIValue(Convert.ToByte(DPI, 2));

            // Runs for every selection change, including those made while loading. Window_Loaded
            // disables Apply again afterwards.
            ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Marks the press handled so the window does not start a drag from a stage grid.
        /// </summary>
        private void D1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Shared click handler for stage grids D1–D4, chosen by the sender's Name. It stores the
        /// clicked stage in the low 3 bits, raises that grid's z-index, and loads the sliders the
        /// same way UpdateDPIUIValue does for one stage. The T?X preview handlers also call it with
        /// a grid passed as sender.
        /// </summary>
        private void D1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Cleared so that loading the sliders below does not write stale values into the stage
            // bytes.
            windowisactive = false;
            string LinkImage = (LinkB2.Background as ImageBrush).ImageSource.ToString();
            string CDPI = Convert.ToString(BProfileData[80 * MainPage.Define.NowProfile], 2);
            if (CDPI.Length < 8)
            {
                int n = 0;
                while (true)
                {
                    if (CDPI.Length >= 8) break;
                    CDPI = "0" + CDPI;
                    n++;
                }
            }

            if (((Grid)sender).Name == "D1")
            {
                // Keeps the level and polling bits and replaces the stage. "01100001" clicked on
                // D3 becomes "01100" + "010" = 0x62.
                BProfileData[80 * MainPage.Define.NowProfile] = Convert.ToByte(CDPI.Substring(0, 5) + "000", 2);

                Panel.SetZIndex(D1, 1);
                Panel.SetZIndex(D2, 0);
                Panel.SetZIndex(D3, 0);
                Panel.SetZIndex(D4, 0);

                // Same linked/separate logic as UpdateDPIUIValue. The LinkB2 double toggle forces
                // the matching Checked or Unchecked layout before the slider value is written.
                if (BProfileData[1 + 80 * MainPage.Define.NowProfile] == BProfileData[6 + 80 * MainPage.Define.NowProfile])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    
                    windowisactive = true;
                    SenSlider.Value = BProfileData[1 + 80 * MainPage.Define.NowProfile] / 2;
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;

                    windowisactive = true;
                    SenSliderX.Value = BProfileData[1 + 80 * MainPage.Define.NowProfile] / 2;
                    SenSliderY.Value = BProfileData[6 + 80 * MainPage.Define.NowProfile] / 2;
                }
            }
            else if(((Grid)sender).Name == "D2")
            {
                BProfileData[80 * MainPage.Define.NowProfile] = Convert.ToByte(CDPI.Substring(0, 5) + "001", 2);

                Panel.SetZIndex(D1, 0);
                Panel.SetZIndex(D2, 1);
                Panel.SetZIndex(D3, 0);
                Panel.SetZIndex(D4, 0);

                if (BProfileData[2 + 80 * MainPage.Define.NowProfile] == BProfileData[7 + 80 * MainPage.Define.NowProfile])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    
                    windowisactive = true;
                    SenSlider.Value = BProfileData[2 + 80 * MainPage.Define.NowProfile] / 2;
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    
                    windowisactive = true;
                    SenSliderX.Value = BProfileData[2 + 80 * MainPage.Define.NowProfile] / 2;
                    SenSliderY.Value = BProfileData[7 + 80 * MainPage.Define.NowProfile] / 2;
                }
            }
            else if (((Grid)sender).Name == "D3")
            {
                BProfileData[80 * MainPage.Define.NowProfile] = Convert.ToByte(CDPI.Substring(0, 5) + "010", 2);

                Panel.SetZIndex(D1, 0);
                Panel.SetZIndex(D2, 0);
                Panel.SetZIndex(D3, 1);
                Panel.SetZIndex(D4, 0);

                if (BProfileData[3 + 80 * MainPage.Define.NowProfile] == BProfileData[8 + 80 * MainPage.Define.NowProfile])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    
                    windowisactive = true;
                    SenSlider.Value = BProfileData[3 + 80 * MainPage.Define.NowProfile] / 2;
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    
                    windowisactive = true;
                    SenSliderX.Value = BProfileData[3 + 80 * MainPage.Define.NowProfile] / 2;
                    SenSliderY.Value = BProfileData[8 + 80 * MainPage.Define.NowProfile] / 2;
                }
            }
            else if(((Grid)sender).Name == "D4")
            {
                BProfileData[80 * MainPage.Define.NowProfile] = Convert.ToByte(CDPI.Substring(0, 5) + "011", 2);

                Panel.SetZIndex(D1, 0);
                Panel.SetZIndex(D2, 0);
                Panel.SetZIndex(D3, 0);
                Panel.SetZIndex(D4, 1);

                if (BProfileData[4 + 80 * MainPage.Define.NowProfile] == BProfileData[9 + 80 * MainPage.Define.NowProfile])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    
                    windowisactive = true;
                    SenSlider.Value = BProfileData[4 + 80 * MainPage.Define.NowProfile] / 2;
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    
                    windowisactive = true;
                    SenSliderX.Value = BProfileData[4 + 80 * MainPage.Define.NowProfile] / 2;
                    SenSliderY.Value = BProfileData[9 + 80 * MainPage.Define.NowProfile] / 2;
                }
            }

            // Enables Apply even when the clicked grid was already active.
            ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Shared ValueChanged handler for SenSliderX, SenSliderY and SenSlider. It rounds the
        /// value to a whole number, moves and updates the value label, and writes value × 2 into
        /// the byte(s) of whichever stage grid has z-index 1.
        /// </summary>
        private void SenSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Nothing is written while windowisactive is false. The rounding assignment below
            // raises ValueChanged again, but with a whole value, so the second pass sets the same
            // value and raises nothing more.
            if (windowisactive)
            {
                if (X != null && Y != null && XY != null) //解決Window_Loaded時SenSlider_ValueChanged會先應用
                {
                    ((Slider)sender).Value = Convert.ToInt32(((Slider)sender).Value);
                    if (((Slider)sender).Name == "SenSliderX")
                    {
                        // Label x-offset grows 4 per step. With value 16 and D2 active: margin 11
                        // + 15 × 4 = 71, label 1600, T2X "1600", byte base+2 = 32.
                        X.Margin = new Thickness(11 + (((Slider)sender).Value - 1) * 4, 4, 0, 0);
                        X.Content = ((Slider)sender).Value * 100;
                        // The active stage is the first of D1–D4 whose z-index is 1. If none is 1,
                        // only the label changes.
                        if (Panel.GetZIndex(D1) == 1)
                        {
                            T1X.Text = X.Content.ToString();
                            BProfileData[1 + 80 * MainPage.Define.NowProfile] = (byte)(((Slider)sender).Value * 2);
                        }
                        else if (Panel.GetZIndex(D2) == 1)
                        {
                            T2X.Text = X.Content.ToString();
                            BProfileData[2 + 80 * MainPage.Define.NowProfile] = (byte)(((Slider)sender).Value * 2);
                        }
                        else if (Panel.GetZIndex(D3) == 1)
                        {
                            T3X.Text = X.Content.ToString();
                            BProfileData[3 + 80 * MainPage.Define.NowProfile] = (byte)(((Slider)sender).Value * 2);
                        }
                        else if (Panel.GetZIndex(D4) == 1)
                        {
                            T4X.Text = X.Content.ToString();
                            BProfileData[4 + 80 * MainPage.Define.NowProfile] = (byte)(((Slider)sender).Value * 2);
                        }
                    }
                    else if (((Slider)sender).Name == "SenSliderY")
                    {
                        // Same as X but drives the Y label and the Y bytes base+6..9.
                        Y.Margin = new Thickness(11 + (((Slider)sender).Value - 1) * 4, 33, 0, 0);
                        Y.Content = ((Slider)sender).Value * 100;
                        if (Panel.GetZIndex(D1) == 1)
                        {
                            T1Y.Text = Y.Content.ToString();
                            BProfileData[6 + 80 * MainPage.Define.NowProfile] = (byte)(((Slider)sender).Value * 2);
                        }
                        else if (Panel.GetZIndex(D2) == 1)
                        {
                            T2Y.Text = Y.Content.ToString();
                            BProfileData[7 + 80 * MainPage.Define.NowProfile] = (byte)(((Slider)sender).Value * 2);
                        }
                        else if (Panel.GetZIndex(D3) == 1)
                        {
                            T3Y.Text = Y.Content.ToString();
                            BProfileData[8 + 80 * MainPage.Define.NowProfile] = (byte)(((Slider)sender).Value * 2);
                        }
                        else if (Panel.GetZIndex(D4) == 1)
                        {
                            T4Y.Text = Y.Content.ToString();
                            BProfileData[9 + 80 * MainPage.Define.NowProfile] = (byte)(((Slider)sender).Value * 2);
                        }
                    }
                    else if (((Slider)sender).Name == "SenSlider")
                    {
                        // The combined slider writes the same value into both the X and Y byte of
                        // the active stage, which keeps the stage linked for UpdateDPIUIValue.
                        XY.Margin = new Thickness(80 + (((Slider)sender).Value - 1) * 4, 214, 0, 0);
                        XY.Content = ((Slider)sender).Value * 100;
                        if (Panel.GetZIndex(D1) == 1)
                        {
                            T1XY.Text = XY.Content.ToString();
                            BProfileData[1 + 80 * MainPage.Define.NowProfile] = (byte)(((Slider)sender).Value * 2);
                            BProfileData[6 + 80 * MainPage.Define.NowProfile] = (byte)(((Slider)sender).Value * 2);
                        }
                        else if (Panel.GetZIndex(D2) == 1)
                        {
                            T2XY.Text = XY.Content.ToString();
                            BProfileData[2 + 80 * MainPage.Define.NowProfile] = (byte)(((Slider)sender).Value * 2);
                            BProfileData[7 + 80 * MainPage.Define.NowProfile] = (byte)(((Slider)sender).Value * 2);
                        }
                        else if (Panel.GetZIndex(D3) == 1)
                        {
                            T3XY.Text = XY.Content.ToString();
                            BProfileData[3 + 80 * MainPage.Define.NowProfile] = (byte)(((Slider)sender).Value * 2);
                            BProfileData[8 + 80 * MainPage.Define.NowProfile] = (byte)(((Slider)sender).Value * 2);
                        }
                        else if (Panel.GetZIndex(D4) == 1)
                        {
                            T4XY.Text = XY.Content.ToString();
                            BProfileData[4 + 80 * MainPage.Define.NowProfile] = (byte)(((Slider)sender).Value * 2);
                            BProfileData[9 + 80 * MainPage.Define.NowProfile] = (byte)(((Slider)sender).Value * 2);
                        }
                    }
                }
                // Apply is enabled whenever windowisactive is set, even if the labels were still
                // null.
                ApplyB.IsEnabled = true;
            }
        }

        /// <summary>
        /// Shared Checked handler for the four polling radio buttons. It replaces bits 3–4 of the
        /// profile's first byte and keeps the level and stage bits.
        /// </summary>
        private void P125_Checked(object sender, RoutedEventArgs e)
        {
            string CDPI = Convert.ToString(BProfileData[80 * MainPage.Define.NowProfile], 2);
            if (CDPI.Length < 8)
            {
                int n = 0;
                while (true)
                {
                    if (CDPI.Length >= 8) break;
                    CDPI = "0" + CDPI;
                    n++;
                }
            }

            // Codes written: P125 "11", P250 "10", P500 "01", P1000 "00", matching the decode in
            // initData.
            if (((RadioButton)sender).Name == "P125")
            {
                // For example "01100001" with P125 checked becomes "011" + "11" + "001" = 0x79.
                BProfileData[80 * MainPage.Define.NowProfile] = Convert.ToByte(CDPI.Substring(0, 3) + "11" + CDPI.Substring(5, 3), 2);
            }
            else if (((RadioButton)sender).Name == "P250")
            {
                BProfileData[80 * MainPage.Define.NowProfile] = Convert.ToByte(CDPI.Substring(0, 3) + "10" + CDPI.Substring(5, 3), 2);
            }
            else if (((RadioButton)sender).Name == "P500")
            {
                BProfileData[80 * MainPage.Define.NowProfile] = Convert.ToByte(CDPI.Substring(0, 3) + "01" + CDPI.Substring(5, 3), 2);
            }
            else if (((RadioButton)sender).Name == "P1000")
            {
                BProfileData[80 * MainPage.Define.NowProfile] = Convert.ToByte(CDPI.Substring(0, 3) + "00" + CDPI.Substring(5, 3), 2);
            }

            ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Rounds the lift-off slider to a whole step and sends it straight to the device. The
        /// value is not stored in BProfileData, so OK, Apply and Cancel do not affect it.
        /// </summary>
        private void LiftOFFSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Skipped while BProfileData is still null, which is the case for value changes raised
            // before initData runs. The sent byte is "2" followed by the value's low hex digit: 7
            // gives 0x27 and 10 gives 0x2A.
            if (BProfileData != null)
            {
                //值修正
                LiftOFFSlider.Value = Convert.ToInt16(LiftOFFSlider.Value);

                //Lift OFF Distance
                MainPage.Functions.SetFeature(new byte[] { 0, 0xDE, 0x8E, Convert.ToByte("2" + string.Format("{0:X2}", (int)LiftOFFSlider.Value).Substring(1, 1), 16), 0 }, MainPage.Define.MouseDevice, 9);
            }
        }

        /// <summary>
        /// Lets only digit keys from the main row (D0–D9) and the numeric keypad pass unhandled.
        /// Every other key is marked handled.
        /// </summary>
        private void T1X_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.D0 && e.Key != Key.D1 && e.Key != Key.D2 && e.Key != Key.D3 && e.Key != Key.D4 &&
                e.Key != Key.D5 && e.Key != Key.D6 && e.Key != Key.D7 && e.Key != Key.D8 && e.Key != Key.D9 &&
                e.Key != Key.NumPad0 && e.Key != Key.NumPad1 && e.Key != Key.NumPad2 && e.Key != Key.NumPad3 && e.Key != Key.NumPad4 &&
                e.Key != Key.NumPad5 && e.Key != Key.NumPad6 && e.Key != Key.NumPad7 && e.Key != Key.NumPad8 && e.Key != Key.NumPad9)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Shared TextChanged handler for the separate X and Y boxes. It truncates to 4 characters,
        /// caps the number at 8200, then, if windowisactive, drives SenSliderX or SenSliderY, which
        /// writes the active stage's byte.
        /// </summary>
        private void T1X_TextChanged(object sender, TextChangedEventArgs e)
        {
            //字數修正
            if (((TextBox)sender).Text.Length > 4)
            {
                ((TextBox)sender).Text = ((TextBox)sender).Text.Remove(4);
            }

            //數值修正
            try
            {
                // Empty or non-numeric text throws a FormatException, which the catch swallows, so
                // the text is left as typed. Replacing the text raises TextChanged again, and that
                // pass passes these checks.
                if (Convert.ToInt32(((TextBox)sender).Text) > 8200)
                {
                    ((TextBox)sender).Text = "8200";
                }
            }
            catch (SystemException) { }
            
            // Slider changes are skipped while the UI is being filled, so text set by
            // UpdateDPIUIValue does not feed back into the sliders.
            if (windowisactive)
            {
                // Routing is by name: any box whose name contains "X" drives SenSliderX, and all
                // others drive SenSliderY. The slider acts on the stage with z-index 1, not on the
                // stage the box belongs to.
                if (((TextBox)sender).Name.Contains("X"))
                {
                    try
                    {
                        // Integer division drops the remainder: "1650" gives 16, and the slider
                        // handler then stores 32 and shows 1600.
                        SenSliderX.Value = Convert.ToInt32(((TextBox)sender).Text) / 100;
                    }
                    catch (SystemException) { }
                }
                else
                {
                    try
                    {
                        SenSliderY.Value = Convert.ToInt32(((TextBox)sender).Text) / 100;
                    }
                    catch (SystemException) { }
                }
            }

            ((TextBox)sender).Select(((TextBox)sender).Text.Length, 0);
        }

        /// <summary>
        /// Clicking a stage 1 box while stage 1 is not active first activates it through the grid
        /// click handler, so the edit goes to the right stage bytes. The box is then refocused.
        /// </summary>
        private void T1X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if(Panel.GetZIndex(D1) == 0)
            {
                // D1 is passed as sender because D1_MouseLeftButtonUp picks the stage from the
                // sender grid's Name.
                D1_MouseLeftButtonUp(D1,e);
                ((Control)sender).Focus();
            }
        }

        /// <summary>
        /// Same as the stage 1 version but activates D2.
        /// </summary>
        private void T2X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(D2) == 0)
            {
                D1_MouseLeftButtonUp(D2, e);
                ((Control)sender).Focus();
            }
        }

        /// <summary>
        /// Same as the stage 1 version but activates D3.
        /// </summary>
        private void T3X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(D3) == 0)
            {
                D1_MouseLeftButtonUp(D3, e);
                ((Control)sender).Focus();
            }
        }

        /// <summary>
        /// Same as the stage 1 version but activates D4.
        /// </summary>
        private void T4X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(D4) == 0)
            {
                D1_MouseLeftButtonUp(D4, e);
                ((Control)sender).Focus();
            }
        }

        /// <summary>
        /// TextChanged handler for the combined boxes. It uses the same 4-character and 8200 limits
        /// as T1X_TextChanged but drives SenSlider, which writes both the X and Y byte of the
        /// active stage.
        /// </summary>
        private void T1XY_TextChanged(object sender, TextChangedEventArgs e)
        {
            //字數修正
            if (((TextBox)sender).Text.Length > 4)
            {
                ((TextBox)sender).Text = ((TextBox)sender).Text.Remove(4);
            }

            //數值修正
            try
            {
                if (Convert.ToInt32(((TextBox)sender).Text) > 8200)
                {
                    ((TextBox)sender).Text = "8200";
                }
            }
            catch (SystemException) { }

            if (windowisactive)
            {
                try
                {
                    // "3200" gives 32. An empty or non-numeric text throws and is ignored.
                    SenSlider.Value = Convert.ToInt32(((TextBox)sender).Text) / 100;
                }
                catch (SystemException) { }
            }

            ((TextBox)sender).Select(((TextBox)sender).Text.Length, 0);
        }

        /// <summary>
        /// Switches to separate X/Y editing: shows the two-slider grid, hides the combined slider
        /// and label, and shows the separate boxes for the active stage only.
        /// </summary>
        private void LinkB2_Checked(object sender, RoutedEventArgs e)
        {
            SenSliderGrid.Visibility = Visibility.Visible;
            SenSlider.Visibility = Visibility.Hidden;
            XY.Visibility = Visibility.Hidden;
            // Copying the combined value into both sliders makes SenSlider_ValueChanged write that
            // value into both bytes. When windowisactive is false, the bytes keep their loaded
            // values.
            if (windowisactive)
            {
                SenSliderX.Value = SenSlider.Value;
                SenSliderY.Value = SenSlider.Value;
            }

            #region UI相關
            // Only the stage with z-index 1 changes layout; the other stages keep theirs.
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
            #endregion

            ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Switches to linked editing: shows the combined slider and its label, loads it from
        /// SenSliderX, and shows the combined box for the active stage.
        /// </summary>
        private void LinkB2_Unchecked(object sender, RoutedEventArgs e)
        {
            SenSliderGrid.Visibility = Visibility.Hidden;
            SenSlider.Visibility = Visibility.Visible;
            XY.Visibility = Visibility.Visible;
            if (windowisactive)
            {
                // Setting SenSlider to the value it already has raises no ValueChanged, so the
                // branches below nudge it one step and back. That forces the handler to write the
                // X value into both the X and Y bytes, and the old Y value is dropped.
                if (SenSlider.Value != SenSliderX.Value)
                {
                    SenSlider.Value = SenSliderX.Value;
                }
                else if (SenSlider.Value == SenSlider.Minimum)
                {
                    // At the minimum the nudge goes up. For example 16 → 17 → 16 rewrites both
                    // bytes as 32.
                    SenSlider.Value = SenSlider.Value + 1;
                    SenSlider.Value = SenSliderX.Value;
                }
                else if (SenSlider.Value == SenSlider.Maximum)
                {
                    // At the maximum the nudge goes down, because a step up would be held at the
                    // maximum and raise no change.
                    SenSlider.Value = SenSlider.Value - 1;
                    SenSlider.Value = SenSliderX.Value;
                }
                else
                {
                    SenSlider.Value = SenSlider.Value + 1;
                    SenSlider.Value = SenSliderX.Value;
                }
            }

            #region UI相關
            // Only the stage with z-index 1 switches to the combined box.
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
            #endregion

            ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Explicitly leaves the preview press unhandled so it keeps routing to the text box and to
        /// the PreviewMouseLeftButtonUp stage switch.
        /// </summary>
        private void T1X_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = false;
        }
    }
}
