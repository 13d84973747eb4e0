/*
 * Edits the level count, active level, report-rate bits and per-level X/Y sensitivity bytes of a
 * mouse profile buffer, and reads and writes a lift-off value through feature calls to the mouse
 * device. The constructor copies the buffer into a working copy and a snapshot; initData then
 * decodes byte 0's packed fields and bytes 1-4 and 6-9 into the level grids, text boxes, sliders
 * and radio buttons. Slider, text box, grid and radio button handlers write back into the working
 * copy, gated by windowisactive so that values set by code do not echo back. OK copies changed
 * bytes into the shared EEPROM arrays, Cancel reloads from the shared array, and Apply only
 * updates the snapshot before sending its call. A window hook reloads everything when message
 * 0x00FF arrives with either of two wParam codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interop;
using PritaTix.MainPage;
using PritaTix.WindowControl;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;


namespace PritaTix.WindowControl.FBLACKV2
{
    public partial class Performace : Window
    {
        /// <summary>
        /// Called once from the constructor, right after InitializeComponent, handing the children
        /// of MainG to Functions.PathUIString.
        /// </summary>
        private void PathUIString()
        {
            MainPage.Functions.PathUIString(MainG.Children);
        }

        /// <summary>
        /// Last pointer position relative to the window, refreshed on every MouseMove;
        /// Window_MouseLeftButtonDown reads it to decide whether a press may start a drag.
        /// </summary>
        private Point WindowMouseXY = new Point(0, 0);
        /// <summary>
        /// White brush passed along with the hover images to LabelSet.BackGround for ApplyB.
        /// </summary>
        private SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        /// <summary>
        /// Working copy of the profile that the handlers edit; only OK copies it into the shared
        /// EEPROM arrays. Byte 0 holds the packed level and rate fields, bytes 1-4 the X
        /// sensitivity and bytes 6-9 the Y sensitivity of levels 1-4.
        /// </summary>
        private byte[] BProfileData;
        /// <summary>
        /// Second copy taken at load; ApplyB_MouseLeftButtonUp brings it up to date with the
        /// working copy.
        /// </summary>
        private byte[] BProfileRawData;
        /// <summary>
        /// Gate for the slider and text handlers: while it is false, value changes made by code do
        /// not write back into BProfileData or move sliders, and the LinkB2 handlers skip copying
        /// slider values. It is cleared at the start of UpdateDPIUIValue and D1_MouseLeftButtonUp,
        /// set again just before their slider assignments, and set in Window_Loaded.
        /// </summary>
        private bool windowisactive;
        /// <summary>
        /// Data is the single 78-byte buffer of the current profile; index 9, the last Y
        /// sensitivity byte, is the highest one read here.
        /// </summary>
        public Performace(byte[] Data)
        {
            // InitializeComponent must run first, because PathUIString and initData touch named
            // controls; initData then copies Data into two fresh arrays, so the working copy is
            // separate from Data.
            InitializeComponent();
            PathUIString();
            initData(Data);
        }

        /// <summary>
        /// Byte 0 of the profile buffer packs three fields, read as an 8-character binary
        /// string. Characters 0-2 hold the level count (1-4), 3-4 the report rate code, and 5-7 the
        /// active level index (0-3). For example, 0x49 = "01001001" means two levels, rate code 1,
        /// and level 2 active.
        /// </summary>
        private void SwitchDPI()
        {
            // Convert.ToString(byte, 2) drops leading zeros, so the loop pads to eight characters:
            // 0x09 gives "1001", which becomes "00001001". This keeps the Substring offsets
            // aligned with bit positions.
            string strDPI = Convert.ToString(BProfileData[0], 2);
            if (strDPI.Length < 8)
            {
                for (int i = 0; strDPI.Length < 8; i++)
                {
                    strDPI = "0" + strDPI;
                }
            }

            // The grid with Z-index 1 is the one in front, and the other handlers treat it as the
            // selected level. Codes 4-7 fall to default and leave the Z-indices as they were.
            string D123 = strDPI.Substring(5, 3);
            switch (Convert.ToInt32(D123, 2))
            {
                case 0:
                    Panel.SetZIndex(D1, 1); Panel.SetZIndex(D2, 0); Panel.SetZIndex(D3, 0); Panel.SetZIndex(D4, 0);
                    break;
                case 1:
                    Panel.SetZIndex(D1, 0); Panel.SetZIndex(D2, 1); Panel.SetZIndex(D3, 0); Panel.SetZIndex(D4, 0);
                    break;
                case 2:
                    Panel.SetZIndex(D1, 0); Panel.SetZIndex(D2, 0); Panel.SetZIndex(D3, 1); Panel.SetZIndex(D4, 0);
                    break;
                case 3:
                    Panel.SetZIndex(D1, 0); Panel.SetZIndex(D2, 0); Panel.SetZIndex(D3, 0); Panel.SetZIndex(D4, 1);
                    break;
                default: break;
            }
            // Level-count codes 1-4 map to list indexes 0-3; codes 0 and 5-7 leave the selection
            // unchanged. Setting SelectedIndex to a new value raises the list's SelectionChanged
            // event.
            switch (Convert.ToInt32(strDPI.Substring(0, 3), 2))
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
                default: break;
            }
            // Passes the raw active-level code, so codes 4-7 reach UpdateDPIUIValue's default case
            // and load no slider.
            UpdateDPIUIValue(Convert.ToByte(D123, 2));
        }

        private void initData(byte[] Data)
        {
            // Both arrays take Data's length. The decode steps read up to index 9, so a shorter
            // Data throws IndexOutOfRangeException there.
            BProfileData = new byte[Data.Length];
            BProfileRawData = new byte[Data.Length];
            for (int i = 0; Data.Length > i; i++)
            {
                BProfileData[i] = Data[i];
                BProfileRawData[i] = Data[i];
            }

            SwitchDPI();
            string strReportRate = Convert.ToString(BProfileData[0], 2);
            if (strReportRate.Length < 8)
            {
                for (int i = 0; strReportRate.Length < 8; i++)
                {
                    strReportRate = "0" + strReportRate;
                }
            }
            // Bits 3-4 pick one radio button: 0 selects P1000, 1 P500, 2 P250 and 3 P125, the same
            // mapping P125_Checked writes. For 0x49 the pair is "01", so P500 is checked.
            switch (Convert.ToByte(strReportRate.Substring(3, 2), 2))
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
                default: break;
            }

            // Sends a five-byte request, then reads a reply back from the same device with the
            // same trailing argument 9; only byte 2 of the reply is used.
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, 0x8E, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9);
            byte[] tempfeature = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);

            // Byte 2 is formatted as two hex digits, and only the second digit, the low nibble, is
            // kept. A reply byte of 0x27 gives "27", then "7", and the slider is set to 7.
            string rawliftff = string.Format("{0:X2}", tempfeature[2]);

            string recPRF = rawliftff.Substring(1, 1);
            // Low-nibble values below 5 pin the slider to its Minimum.
            if (Convert.ToInt16(recPRF, 16) < 5)
            {
                LiftOFFSlider.Value = LiftOFFSlider.Minimum;
            }
            else if (Convert.ToInt16(recPRF, 16) > 15)
            {
                LiftOFFSlider.Value = LiftOFFSlider.Maximum;
            }
            else
            {
                // When this changes the slider's value, LiftOFFSlider_ValueChanged runs; because
                // BProfileData is already set, that handler sends the value straight back to the
                // device.
                LiftOFFSlider.Value = Convert.ToInt16(recPRF, 16);
            }
        }


        /// <summary>
        /// Refreshes the per-level text boxes and the active level's slider or sliders from
        /// BProfileData; c is the active-level code taken from byte 0.
        /// </summary>
        private void UpdateDPIUIValue(int c)
        {
            // Cleared first so that the Text assignments below do not drive the sliders through
            // the TextChanged handlers, and so that the LinkB2 toggles do not copy slider values.
            windowisactive = false;

            // A level whose X and Y bytes match is shown linked: its X and Y boxes and their
            // labels are hidden and disabled, and the single XY box is shown. The same rule
            // repeats for levels 2-4 with bytes 2/7, 3/8 and 4/9.
            if (BProfileData[1] == BProfileData[6])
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

            if (BProfileData[2] == BProfileData[7])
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

            if (BProfileData[3] == BProfileData[8])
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

            if (BProfileData[4] == BProfileData[9])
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

            // Box text is the slider step of the byte times 100, in the same A95 encoding as the
            // button window's sensitivity bytes.
            T1X.Text = MainPage.Functions.PathDPIValue(MainPage.Functions.A95PathSliderValue(BProfileData[1]));
            T1Y.Text = MainPage.Functions.PathDPIValue(MainPage.Functions.A95PathSliderValue(BProfileData[6]));
            T1XY.Text = MainPage.Functions.PathDPIValue(MainPage.Functions.A95PathSliderValue(BProfileData[1]));
            T2X.Text = MainPage.Functions.PathDPIValue(MainPage.Functions.A95PathSliderValue(BProfileData[2]));
            T2Y.Text = MainPage.Functions.PathDPIValue(MainPage.Functions.A95PathSliderValue(BProfileData[7]));
            T2XY.Text = MainPage.Functions.PathDPIValue(MainPage.Functions.A95PathSliderValue(BProfileData[2]));
            T3X.Text = MainPage.Functions.PathDPIValue(MainPage.Functions.A95PathSliderValue(BProfileData[3]));
            T3Y.Text = MainPage.Functions.PathDPIValue(MainPage.Functions.A95PathSliderValue(BProfileData[8]));
            T3XY.Text = MainPage.Functions.PathDPIValue(MainPage.Functions.A95PathSliderValue(BProfileData[3]));
            T4X.Text = MainPage.Functions.PathDPIValue(MainPage.Functions.A95PathSliderValue(BProfileData[4]));
            T4Y.Text = MainPage.Functions.PathDPIValue(MainPage.Functions.A95PathSliderValue(BProfileData[9]));
            T4XY.Text = MainPage.Functions.PathDPIValue(MainPage.Functions.A95PathSliderValue(BProfileData[4]));

            // Only the active level's values load into a slider. A c outside 0-3 loads none and
            // also leaves windowisactive false, since only the cases set it again.
            switch ((int)c)
            {
                case 0:
                    if (BProfileData[1] == BProfileData[6])
                    {
                        // Setting LinkB2 true and then false raises Unchecked even when it was
                        // already unchecked, so the single-slider layout and the front level's XY
                        // box are shown. windowisactive is still false at this point, so that
                        // handler does not copy SenSliderX into SenSlider.
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;
                        // Turned back on before the slider is set, so that SenSlider_ValueChanged
                        // writes the value back into the profile whenever the slider actually
                        // moves.
                        windowisactive = true;
                        // The slider takes the step that A95PathSliderValue gives for the byte.
                        SenSlider.Value = MainPage.Functions.A95PathSliderValue(BProfileData[1]);
                    }
                    else
                    {
                        // Unequal bytes switch to the two-slider layout. The false-then-true pair
                        // raises Checked, which shows the front level's separate X and Y boxes.
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;
                        windowisactive = true;
                        // Each axis gets its own step. With windowisactive now true, every change
                        // writes its byte back, re-encoding the same step.
                        SenSliderX.Value = MainPage.Functions.A95PathSliderValue(BProfileData[1]);
                        SenSliderY.Value = MainPage.Functions.A95PathSliderValue(BProfileData[6]);
                    }
                    break;
                case 1:
                    if (BProfileData[2] == BProfileData[7])
                    {
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;
                        windowisactive = true;
                        SenSlider.Value = MainPage.Functions.A95PathSliderValue(BProfileData[2]);
                    }
                    else
                    {
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;
                        windowisactive = true;
                        SenSliderX.Value = MainPage.Functions.A95PathSliderValue(BProfileData[2]);
                        SenSliderY.Value = MainPage.Functions.A95PathSliderValue(BProfileData[7]);
                    }
                    break;
                case 2:
                    if (BProfileData[3] == BProfileData[8])
                    {
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;
                        windowisactive = true;
                        SenSlider.Value = MainPage.Functions.A95PathSliderValue(BProfileData[3]);
                    }
                    else
                    {
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;
                        windowisactive = true;
                        SenSliderX.Value = MainPage.Functions.A95PathSliderValue(BProfileData[3]);
                        SenSliderY.Value = MainPage.Functions.A95PathSliderValue(BProfileData[8]);
                    }
                    break;
                case 3:
                    if (BProfileData[4] == BProfileData[9])
                    {
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;
                        windowisactive = true;
                        SenSlider.Value = MainPage.Functions.A95PathSliderValue(BProfileData[4]);
                    }
                    else
                    {
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;
                        windowisactive = true;
                        SenSliderX.Value = MainPage.Functions.A95PathSliderValue(BProfileData[4]);
                        SenSliderY.Value = MainPage.Functions.A95PathSliderValue(BProfileData[9]);
                    }
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Window hook added in Window_Loaded. For message 0x00FF, wParam 0x01A4 or 0x02A4 reloads
        /// the dialog from the shared EEPROM.EEPROMAddress.ProfileData, which replaces both copies
        /// and drops unsaved edits. Every message returns zero and leaves handled false.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (Msg)
            {
                case 0x00FF:
                    string address = string.Format("{0:X8}", (int)lParam);
                    int type = (int)wParam;

                    switch (type)
                    {
                        case 0x01A4:    //設備重新連接
                        case 0x02A4:    //設備暫時離線
                            // initData also repeats the lift-off request and reply, and leaves
                            // windowisactive as UpdateDPIUIValue set it.
                            initData(EEPROM.EEPROMAddress.ProfileData);
                            break;
                        default: break;
                    }
                    break;
                default: break;
            }
            return IntPtr.Zero;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The hook needs the window's handle, which exists once the window has loaded.
            var helper = new WindowInteropHelper(this);
            var source = HwndSource.FromHwnd(helper.Handle);
            source.AddHook(WndProc);
            // From here on, the handlers write back into the working copy. ApplyB starts disabled
            // even if setting controls during construction enabled it; any later edit enables it
            // again.
            windowisactive = true;
            ApplyB.IsEnabled = false;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only presses in the top strip drag the window: left of x 545 and above y 33 in
                // window coordinates. The point tested is the last MouseMove position, not the
                // position of the press.
                if (WindowMouseXY.X < 545 && WindowMouseXY.Y < 33)
                {
                    // DragMove throws InvalidOperationException when the left button is no longer
                    // down, and the catch ignores it.
                    this.DragMove();
                }
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
                WindowMouseXY = Mouse.GetPosition(this);
        }

        private void ApplyB_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover swaps ApplyB's background to the ON image, and MouseLeave restores the OFF
            // image. The sender must be a Label, or the cast throws.
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.RelativeOrAbsolute), Color1);
        }

        private void ApplyB_MouseLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.RelativeOrAbsolute), Color1);
        }

        private void ApplyB_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the press handled, so ordinary handlers further up the element tree do not
            // receive it.
            e.Handled = true;
        }

        private void CancelB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Restores the working copy from the shared ProfileData rather than from
            // BProfileRawData, so edits made before an Apply are dropped too. Lift-off changes,
            // which are sent as the slider moves, are not undone.
            for (int i = 0; BProfileData.Length > i; i++)
            {
                if (BProfileData[i] != EEPROM.EEPROMAddress.ProfileData[i])
                {
                    BProfileData[i] = EEPROM.EEPROMAddress.ProfileData[i];
                }
            }

            // Setting DialogResult closes a window shown with ShowDialog and returns false to the
            // caller.
            this.DialogResult = false;
        }

        /// <summary>
        /// Commits the working copy to the shared profile array and to the ProfileNData cache of
        /// the active profile, from which the main window reloads it on a profile switch, then
        /// sends the 0xC4 report with 0x00 in its third byte, where Apply sends 0x01.
        /// </summary>
        private void OKB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            for (int i = 0; BProfileData.Length > i; i++)
            {
                if (BProfileData[i] != EEPROM.EEPROMAddress.ProfileData[i])
                {
                    EEPROM.EEPROMAddress.ProfileData[i] = BProfileData[i];
                    // Only bytes that differ are copied. A NowProfile of 0-4 also updates the
                    // matching ProfileNData cache; any other value updates only the shared array.
                    switch (MainPage.Define.NowProfile)
                    {
                        case 0:
                            EEPROM.EEPROMAddress.Profile1Data[i] = BProfileData[i];
                            break;
                        case 1:
                            EEPROM.EEPROMAddress.Profile2Data[i] = BProfileData[i];
                            break;
                        case 2:
                            EEPROM.EEPROMAddress.Profile3Data[i] = BProfileData[i];
                            break;
                        case 3:
                            EEPROM.EEPROMAddress.Profile4Data[i] = BProfileData[i];
                            break;
                        case 4:
                            EEPROM.EEPROMAddress.Profile5Data[i] = BProfileData[i];
                            break;
                        default: break;
                    }
                }
            }
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9);      //硬體設定
            this.DialogResult = true;

        }

        private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Apply changes neither the shared ProfileData nor the profile caches; only the
            // snapshot follows the working copy. A later Cancel therefore still reverts to the
            // shared ProfileData.
            for (int i = 0; BProfileData.Length > i; i++)
            {
                if (BProfileData[i] != BProfileRawData[i])
                {
                    BProfileRawData[i] = BProfileData[i];
                }
            }
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x01, 0x00 }, MainPage.Define.MouseDevice, 9);      //硬體設定
        }


        private void DLEVELS_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // Rebuilds byte 0 from the new list index. The count field becomes index+1, the
            // report-rate bits are kept, and an active level beyond the new count is pulled back
            // to the last visible level and brought to the front.
            string strFF = Convert.ToString(BProfileData[0], 2);
            if (strFF.Length < 8)
            {
                for (int i = 0; strFF.Length < 8; i++)
                {
                    strFF = "0" + strFF;
                }
            }
            string D123 = strFF.Substring(5, 3), OldReport = strFF.Substring(3, 2);
            switch ((int)DLEVELS.SelectedIndex)
            {
                case 0:
                    // An active level at or below the new count keeps its code and its Z-index.
                    if (Convert.ToInt16(D123, 2) > 0)
                    {
                        Panel.SetZIndex(D1, 1); Panel.SetZIndex(D2, 0); Panel.SetZIndex(D3, 0); Panel.SetZIndex(D4, 0);
                        D123 = "000";
                    }
                    strFF = "001" + OldReport + D123;
                    BProfileData[0] = Convert.ToByte(strFF, 2);

                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Hidden;
                    D3.Visibility = Visibility.Hidden;
                    D4.Visibility = Visibility.Hidden;
                    break;
                case 1:
                    // Example for index 1: byte 0x8B = "10001011" has count 4, rate 01 and level
                    // 3. Level 3 is greater than 1, so D2 comes to the front and the level becomes
                    // "001", giving "01001001" = 0x49 with D3 and D4 hidden.
                    if (Convert.ToInt16(D123, 2) > 1)
                    {
                        Panel.SetZIndex(D1, 0); Panel.SetZIndex(D2, 1); Panel.SetZIndex(D3, 0); Panel.SetZIndex(D4, 0);
                        D123 = "001";
                    }
                    strFF = "010" + OldReport + D123;
                    BProfileData[0] = Convert.ToByte(strFF, 2);
                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Visible;
                    D3.Visibility = Visibility.Hidden;
                    D4.Visibility = Visibility.Hidden;
                    break;
                case 2:
                    if (Convert.ToInt16(D123, 2) > 2)
                    {
                        Panel.SetZIndex(D1, 0); Panel.SetZIndex(D2, 0); Panel.SetZIndex(D3, 1); Panel.SetZIndex(D4, 0);
                        D123 = "010";

                    }
                    strFF = "011" + OldReport + D123;
                    BProfileData[0] = Convert.ToByte(strFF, 2);
                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Visible;
                    D3.Visibility = Visibility.Visible;
                    D4.Visibility = Visibility.Hidden;
                    break;
                case 3:
                    if (Convert.ToInt16(D123, 2) > 3)
                    {
                        Panel.SetZIndex(D1, 0); Panel.SetZIndex(D2, 0); Panel.SetZIndex(D3, 0); Panel.SetZIndex(D4, 1);
                        D123 = "011";
                    }
                    strFF = "100" + OldReport + D123;
                    BProfileData[0] = Convert.ToByte(strFF, 2);
                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Visible;
                    D3.Visibility = Visibility.Visible;
                    D4.Visibility = Visibility.Visible;
                    break;
                default: break;
            }
            // Runs even when SelectedIndex is -1, in which case byte 0 is left as it was.
            UpdateDPIUIValue(Convert.ToByte(D123, 2));

            ApplyB.IsEnabled = true;
        }

        private void D1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the press on a level grid handled; the level switch itself happens when the
            // button is released.
            e.Handled = true;
        }

        /// <summary>
        /// Shared handler for the four level grids, told apart by the sender's Name, and called
        /// directly by the T?X preview handlers with a grid as sender. A sender that is not a Grid
        /// throws on the cast. A Grid with any other name changes nothing, leaves windowisactive
        /// false and still enables ApplyB.
        /// </summary>
        private void D1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Cleared so that the LinkB2 toggles below do not copy slider values between levels;
            // each branch sets it again before its slider assignment, so the new level's values
            // write back.
            windowisactive = false;
            string img = (this.LinkB2.Background as ImageBrush).ImageSource.ToString();

            string strFF = Convert.ToString(BProfileData[0], 2);
            if (strFF.Length < 8)
            {
                for (int i = 0; strFF.Length < 8; i++)
                {
                    strFF = "0" + strFF;
                }
            }

            if (((Grid)sender).Name == "D1")
            {
                // Keeps the top five bits, which hold the count and rate, and replaces the active
                // level. For example, 0x49 = "01001001" clicked on D1 gives "01001000" = 0x48.
                BProfileData[0] = Convert.ToByte(strFF.Substring(0, 5) + "000", 2);
                Panel.SetZIndex(D1, 1); Panel.SetZIndex(D2, 0); Panel.SetZIndex(D3, 0); Panel.SetZIndex(D4, 0);
                if (BProfileData[1] == BProfileData[6])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = MainPage.Functions.A95PathSliderValue(BProfileData[1]);
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderX.Value = MainPage.Functions.A95PathSliderValue(BProfileData[1]);
                    SenSliderY.Value = MainPage.Functions.A95PathSliderValue(BProfileData[6]);
                }
            }
            else if (((Grid)sender).Name == "D2")
            {
                BProfileData[0] = Convert.ToByte(strFF.Substring(0, 5) + "001", 2);
                Panel.SetZIndex(D1, 0); Panel.SetZIndex(D2, 1); Panel.SetZIndex(D3, 0); Panel.SetZIndex(D4, 0);
                if (BProfileData[2] == BProfileData[7])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = MainPage.Functions.A95PathSliderValue(BProfileData[2]);
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderX.Value = MainPage.Functions.A95PathSliderValue(BProfileData[2]);
                    SenSliderY.Value = MainPage.Functions.A95PathSliderValue(BProfileData[7]);
                }
            }
            else if (((Grid)sender).Name == "D3")
            {
                BProfileData[0] = Convert.ToByte(strFF.Substring(0, 5) + "010", 2);
                Panel.SetZIndex(D1, 0); Panel.SetZIndex(D2, 0); Panel.SetZIndex(D3, 1); Panel.SetZIndex(D4, 0);
                if (BProfileData[3] == BProfileData[8])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = MainPage.Functions.A95PathSliderValue(BProfileData[3]);
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderX.Value = MainPage.Functions.A95PathSliderValue(BProfileData[3]);
                    SenSliderY.Value = MainPage.Functions.A95PathSliderValue(BProfileData[8]);

                }
            }
            else if (((Grid)sender).Name == "D4")
            {
                BProfileData[0] = Convert.ToByte(strFF.Substring(0, 5) + "011", 2);
                Panel.SetZIndex(D1, 0); Panel.SetZIndex(D2, 0); Panel.SetZIndex(D3, 0); Panel.SetZIndex(D4, 1);
                if (BProfileData[4] == BProfileData[9])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = MainPage.Functions.A95PathSliderValue(BProfileData[4]);
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderX.Value = MainPage.Functions.A95PathSliderValue(BProfileData[4]);
                    SenSliderY.Value = MainPage.Functions.A95PathSliderValue(BProfileData[9]);
                }
            }
            ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Writes the slider value into the active level, found by Z-index 1, as byte =
        /// A95PathDPIValue(value) and text = value*100, so 16 shows 1600 and the 1-57 range tops
        /// out at 5700. SenSlider writes the X and Y bytes together.
        /// </summary>
        private void SenSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

            // While windowisactive is false, nothing is written and ApplyB is left alone. While it
            // is true, any change, including one made by code, enables ApplyB.
            if (windowisactive)
            {
                // Skips the update while any of the three value labels is still null. Rounding the
                // value re-enters this handler with the whole number, and that nested run does the
                // writes; the outer run then repeats them with the same value.
                if (X != null && Y != null && XY != null)
                {
                    ((Slider)sender).Value = Convert.ToInt32(((Slider)sender).Value);
                    if (((Slider)sender).Name == "SenSliderX")
                    {
                        // The label follows the thumb at 4 pixels per step from x 11, so step 16
                        // puts it at 11 + 15*4 = 71.
                        X.Margin = new Thickness(11 + ((((Slider)sender).Value - 1) * 4), 4, 0, 0);
                        X.Content = (((Slider)sender).Value * 100);
                        // The value goes to the first grid found with Z-index 1, checking D1 to D4
                        // in order. If none has it, only the label changes.
                        if (Panel.GetZIndex(D1) == 1)
                        {
                            T1X.Text = X.Content.ToString();
                            BProfileData[1] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D2) == 1)
                        {
                            T2X.Text = X.Content.ToString();
                            BProfileData[2] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D3) == 1)
                        {
                            T3X.Text = X.Content.ToString();
                            BProfileData[3] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D4) == 1)
                        {
                            T4X.Text = X.Content.ToString();
                            BProfileData[4] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                        }
                    }
                    else if (((Slider)sender).Name == "SenSliderY")
                    {
                        Y.Margin = new Thickness(11 + ((((Slider)sender).Value - 1) * 4), 33, 0, 0);
                        Y.Content = (((Slider)sender).Value * 100);
                        if (Panel.GetZIndex(D1) == 1)
                        {
                            T1Y.Text = Y.Content.ToString();
                            BProfileData[6] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D2) == 1)
                        {
                            T2Y.Text = Y.Content.ToString();
                            BProfileData[7] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D3) == 1)
                        {
                            T3Y.Text = Y.Content.ToString();
                            BProfileData[8] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D4) == 1)
                        {
                            T4Y.Text = Y.Content.ToString();
                            BProfileData[9] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                        }
                    }
                    else if (((Slider)sender).Name == "SenSlider")
                    {
                        // Linked mode writes one encoded value into both the X and the Y byte of
                        // the active level. The XY label starts at x 80 on row 214.
                        XY.Margin = new Thickness(80 + ((((Slider)sender).Value - 1) * 4), 0 + 214, 0, 0);
                        XY.Content = (((Slider)sender).Value * 100);
                        if (Panel.GetZIndex(D1) == 1)
                        {
                            T1XY.Text = XY.Content.ToString();
                            BProfileData[1] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                            BProfileData[6] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D2) == 1)
                        {
                            T2XY.Text = XY.Content.ToString();
                            BProfileData[2] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                            BProfileData[7] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D3) == 1)
                        {
                            T3XY.Text = XY.Content.ToString();
                            BProfileData[3] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                            BProfileData[8] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D4) == 1)
                        {
                            T4XY.Text = XY.Content.ToString();
                            BProfileData[4] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                            BProfileData[9] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                        }
                    }
                }

                ApplyB.IsEnabled = true;
            }
        }

        /// <summary>
        /// Shared Checked handler for the four rate buttons, told apart by Name. It replaces bits
        /// 3-4 and keeps the count and level bits: 0x49 = "01001001" with P125 gives "01011001" =
        /// 0x59.
        /// </summary>
        private void P125_Checked(object sender, RoutedEventArgs e)
        {
            string strFF = Convert.ToString(BProfileData[0], 2);
            if (strFF.Length < 8)
            {
                for (int i = 0; strFF.Length < 8; i++)
                {
                    strFF = "0" + strFF;
                }
            }

            if (((RadioButton)sender).Name == "P125")
            {
                BProfileData[0] = Convert.ToByte(strFF.Substring(0, 3) + "11" + strFF.Substring(5, 3), 2);
            }
            else if (((RadioButton)sender).Name == "P250")
            {
                BProfileData[0] = Convert.ToByte(strFF.Substring(0, 3) + "10" + strFF.Substring(5, 3), 2);
            }
            else if (((RadioButton)sender).Name == "P500")
            {
                BProfileData[0] = Convert.ToByte(strFF.Substring(0, 3) + "01" + strFF.Substring(5, 3), 2);
            }
            else if (((RadioButton)sender).Name == "P1000")
            {
                BProfileData[0] = Convert.ToByte(strFF.Substring(0, 3) + "00" + strFF.Substring(5, 3), 2);
            }
            ApplyB.IsEnabled = true;
        }

        private void LiftOFFSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

            // BProfileData stays null until initData runs, so value changes before that send
            // nothing.
            if (BProfileData != null)
            {
                // Rounding re-enters this handler with the whole value, so a fractional drag can
                // send twice.
                LiftOFFSlider.Value = Convert.ToInt16(LiftOFFSlider.Value);
                // The sent byte is "2" followed by the low hex digit of the value: 7 gives "07",
                // then "27" = 0x27; 12 gives "0C", then 0x2C. It is sent immediately, outside OK,
                // Apply and Cancel, and BProfileData is not changed.
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, 0x8E, Convert.ToByte("2" + string.Format("{0:X2}", (int)LiftOFFSlider.Value).Substring(1, 1), 16), 0x00 }, MainPage.Define.MouseDevice, 9);
            }
        }

        private void T1X_KeyDown(object sender, KeyEventArgs e)
        {
            // Marks as handled every key other than the ten top-row and ten keypad digits. Text
            // can still arrive by other routes, so non-numeric text is left to the TextChanged
            // handlers' catch blocks.
            if (!(e.Key == Key.D0 || e.Key == Key.D1 || e.Key == Key.D2 || e.Key == Key.D3 || e.Key == Key.D4 ||
                e.Key == Key.D5 || e.Key == Key.D6 || e.Key == Key.D7 || e.Key == Key.D8 || e.Key == Key.D9 ||
                e.Key == Key.NumPad0 || e.Key == Key.NumPad1 || e.Key == Key.NumPad2 || e.Key == Key.NumPad3 || e.Key == Key.NumPad4 ||
                e.Key == Key.NumPad5 || e.Key == Key.NumPad6 || e.Key == Key.NumPad7 || e.Key == Key.NumPad8 || e.Key == Key.NumPad9))
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Caps the box at 4 characters and at 5700, the top of the 1-57 slider scale. Setting Text
        /// here raises TextChanged again. Empty or non-numeric text makes Convert.ToInt32 throw;
        /// the exception is caught and the slider is left alone.
        /// </summary>
        private void T1X_TextChanged(object sender, TextChangedEventArgs e)
        {

            // The Remove assignment raises TextChanged again, and that nested run also performs
            // the range check and the slider update.
            if (((TextBox)sender).Text.Length > 4)
            {
                ((TextBox)sender).Text = ((TextBox)sender).Text.Remove(4);
            }

            try
            {
                if (Convert.ToInt32(((TextBox)sender).Text) > 5700)
                {
                    ((TextBox)sender).Text = "5700";
                }
            }
            catch (SystemException)
            {
            }

            // While windowisactive is false, as during UpdateDPIUIValue, the box changes without
            // moving a slider. In either case the caret is then put at the end of the text,
            // because assigning Text resets it.
            if (windowisactive)
            {
                // Box names that contain "X" drive SenSliderX; all other names drive SenSliderY.
                if (((TextBox)sender).Name.Contains("X"))
                {
                    try
                    {
                        // Integer division drops the remainder: "1650" sets step 16, and "50"
                        // gives 0, which the slider coerces up to its Minimum. When the step
                        // changes, the slider's ValueChanged rewrites the active level's box as
                        // step*100, so "1650" becomes "1600".
                        SenSliderX.Value = (Convert.ToInt32(((TextBox)sender).Text) / 100);
                    }
                    catch (SystemException)
                    {
                    }
                }
                else
                {
                    try
                    {
                        SenSliderY.Value = (Convert.ToInt32(((TextBox)sender).Text) / 100);
                    }
                    catch (SystemException)
                    {
                    }
                }
            }
            ((System.Windows.Controls.TextBox)sender).Select(((System.Windows.Controls.TextBox)sender).Text.Length, 0);
        }

        /// <summary>
        /// A release on level 1's X box while level 1 is not in front first selects that level, as
        /// a click on D1 would, then returns focus to the box.
        /// </summary>
        private void T1X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(D1) == 0)
            {
                D1_MouseLeftButtonUp(D1, e);
                ((TextBox)sender).Focus();
            }
        }

        /// <summary>
        /// Same behaviour for level 2, passing D2 to the shared grid handler.
        /// </summary>
        private void T2X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(D2) == 0)
            {
                D1_MouseLeftButtonUp(D2, e);
                ((TextBox)sender).Focus();
            }
        }

        /// <summary>
        /// Same behaviour for level 3, passing D3.
        /// </summary>
        private void T3X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(D3) == 0)
            {
                D1_MouseLeftButtonUp(D3, e);
                ((TextBox)sender).Focus();
            }
        }
        /// <summary>
        /// Same behaviour for level 4, passing D4.
        /// </summary>
        private void T4X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(D4) == 0)
            {
                D1_MouseLeftButtonUp(D4, e);
                ((TextBox)sender).Focus();
            }
        }

        /// <summary>
        /// Linked-mode counterpart of T1X_TextChanged, with the same four-character and 5700 caps.
        /// It drives SenSlider, which writes both the X and the Y byte of the active level.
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
                    ((TextBox)sender).Text = "5700";
                }
            }
            catch (SystemException)
            {

            }

            if (windowisactive)
            {
                try
                {
                    // "2350" / 100 gives step 23. Empty text makes the conversion throw, and the
                    // exception is ignored.
                    SenSlider.Value = (Convert.ToInt32(((TextBox)sender).Text) / 100);
                }
                catch (SystemException)
                {
                }
            }
            ((System.Windows.Controls.TextBox)sender).Select(((System.Windows.Controls.TextBox)sender).Text.Length, 0);
        }

        /// <summary>
        /// Unlinking shows the X and Y sliders. While windowisactive is true, both start at the
        /// linked value, and their ValueChanged runs write that same value into both bytes.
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

            // Only the front level's boxes switch to separate X and Y; the other levels keep the
            // layout UpdateDPIUIValue gave them.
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
        /// Linking shows the single slider and, while windowisactive is true, sets it to the X
        /// value. Its ValueChanged then writes that value into both bytes, so a separate Y value is
        /// replaced: X 16 and Y 20 both become the encoding of 16.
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
                else
                {
                    // When SenSlider already holds the X value, setting it again raises no
                    // ValueChanged, so neither the XY label nor the level's bytes would refresh.
                    // The value is stepped one notch away and then back, which forces two events.
                    // At Minimum it steps up and at Maximum it steps down, because a step outside
                    // 1-57 is coerced back and changes nothing.
                    if (SenSlider.Value == SenSlider.Minimum)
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
            // Only the front level switches to its single XY box; the other levels keep their
            // current layout.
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

        private void T1X_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Leaves the press unhandled, so it continues along its route to the box.
            e.Handled = false;
        }
    }
}
