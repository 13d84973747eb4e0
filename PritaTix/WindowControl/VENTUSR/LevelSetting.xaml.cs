/*
 * Edits one profile block of a mouse's settings memory in a dialog window: the number of
 * sensitivity stages and which one is active, each stage's X and Y value, the polling choice, and
 * a lift-off value that is read at load. The constructor copies the supplied bytes into two
 * arrays: a working copy that every control edits, and a baseline of what this window last sent.
 * Each profile is a 256-byte block starting at 0x100 times Define.NowProfile. Apply sends only the
 * bytes that differ from the baseline. OK writes changes into EEPROM.EEPROMAddress.ProfileData and
 * sends them before closing, and Cancel restores and resends from that array. The active stage is
 * whichever grid of D1 to D4 has z-index 1, and the windowisactive flag stops handlers from
 * writing bytes while code is positioning controls.
 */
namespace PritaTix.WindowControl.VENTUSR
{
    using MainPage;
    using System;
    using System.CodeDom.Compiler;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Markup;
    using System.Windows.Media;

    public partial class LevelSetting : Window, IComponentConnector
    {
        /// <summary>
        /// Working copy of the whole profile array. Every control handler writes its changes here,
        /// and Apply, OK and Cancel compare it byte by byte with the baseline or the shared EEPROM
        /// array.
        /// </summary>
        private byte[] BProfileData;
        /// <summary>
        /// Baseline of what the device was last given from this window. It equals the input after
        /// load, and each byte Apply sends is copied into it.
        /// </summary>
        private byte[] BProfileRawData;
        /// <summary>
        /// Guard for the slider and link handlers. While it is false, slider changes store nothing
        /// and LinkB2_Checked/Unchecked skip copying slider values, so code that positions controls
        /// from the bytes does not write back into them. It starts false.
        /// </summary>
        private bool windowisactive;

        /// <summary>
        /// Hands the children of the root grid MainG to Functions.PathUIString. It is called right
        /// after InitializeComponent, when those children exist.
        /// </summary>
        private void PathUIString()
        {
            Functions.PathUIString(this.MainG.Children);
        }

        /// <summary>
        /// Last mouse position relative to the window. It is refreshed on every move and read on a
        /// left press to decide whether to drag.
        /// </summary>
        private Point WindowMouseXY = new Point(0, 0);
        /// <summary>
        /// White brush handed to LabelSet.BackGround together with the Apply button's hover images.
        /// </summary>
        private SolidColorBrush Color1 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0xff, 0xff, 0xff));

        /// <summary>
        /// Order matters: InitializeComponent creates the named controls that PathUIString and
        /// initData use, and initData runs last because it sets control values from the profile
        /// bytes. Data must hold at least 0x100 times (Define.NowProfile + 1) bytes, since the OK,
        /// Apply and Cancel loops walk the whole 256-byte block.
        /// </summary>
        public LevelSetting(byte[] Data)
        {
            this.InitializeComponent();
            this.PathUIString();
            this.initData(Data);
        }

        /// <summary>
        /// Reads byte 6 of the profile: its low four bits give the active stage and its high four
        /// bits the number of stages. Example: 0x21 pads to "00100001"; low nibble 1 brings D2 to
        /// the front, high nibble 2 selects DLEVELS index 1, and UpdateDPIUIValue(1) then loads
        /// stage 2. A stage above 3 leaves the z-order as it was, and a count outside 1 to 4 leaves
        /// the selection as it was.
        /// </summary>
        private void SwitchDPI()
        {
            // Convert.ToString with base 2 drops leading zeros, so the string is padded to eight
            // characters to keep each bit at a fixed position: 5 becomes "101" and then
            // "00000101".
            string str = Convert.ToString(this.BProfileData[6 + (0x100 * Define.NowProfile)], 2);
            if (str.Length < 8)
            {
                while (str.Length < 8)
                {
                    str = "0" + str;
                }
            }
            // Characters 4 to 7 of the padded string are the low nibble, the active stage.
            string str2 = str.Substring(4, 4);
            switch (Convert.ToInt32(str2, 2))
            {
                // Z-index 1 marks the active stage. The slider, link and text-box handlers find
                // the stage by reading these values back.
                case 0:
                    Panel.SetZIndex(this.D1, 1);
                    Panel.SetZIndex(this.D2, 0);
                    Panel.SetZIndex(this.D3, 0);
                    Panel.SetZIndex(this.D4, 0);
                    break;

                case 1:
                    Panel.SetZIndex(this.D1, 0);
                    Panel.SetZIndex(this.D2, 1);
                    Panel.SetZIndex(this.D3, 0);
                    Panel.SetZIndex(this.D4, 0);
                    break;

                case 2:
                    Panel.SetZIndex(this.D1, 0);
                    Panel.SetZIndex(this.D2, 0);
                    Panel.SetZIndex(this.D3, 1);
                    Panel.SetZIndex(this.D4, 0);
                    break;

                case 3:
                    Panel.SetZIndex(this.D1, 0);
                    Panel.SetZIndex(this.D2, 0);
                    Panel.SetZIndex(this.D3, 0);
                    Panel.SetZIndex(this.D4, 1);
                    break;
            }
            // Setting SelectedIndex to a different index raises DLEVELS_SelectionChanged, which
            // rewrites byte 6 and refreshes the stage controls on its own.
            switch (Convert.ToInt32(str.Substring(0, 4), 2))
            {
                case 1:
                    this.DLEVELS.SelectedIndex = 0;
                    break;

                case 2:
                    this.DLEVELS.SelectedIndex = 1;
                    break;

                case 3:
                    this.DLEVELS.SelectedIndex = 2;
                    break;

                case 4:
                    this.DLEVELS.SelectedIndex = 3;
                    break;
            }
            this.UpdateDPIUIValue(Convert.ToByte(str2, 2));
        }

        /// <summary>
        /// Copies Data element by element into two new arrays, so later edits never reach the
        /// caller's array. It then fills the stage, polling and lift-off controls from the current
        /// profile. WndProc also calls it to reload, which resets the baseline and discards edits
        /// not yet sent.
        /// </summary>
        private void initData(byte[] Data)
        {
            this.BProfileData = new byte[Data.Length];
            this.BProfileRawData = new byte[Data.Length];
            // Data.Length sets the size of both arrays, so an empty input leaves them empty and
            // the reads of byte 6 that follow throw.
            for (int i = 0; Data.Length > i; i++)
            {
                this.BProfileData[i] = Data[i];
                this.BProfileRawData[i] = Data[i];
            }
            this.SwitchDPI();
            // The low nibble of byte 0 holds the polling choice as one set bit: 1 checks P1000, 2
            // P500, 4 P250 and 8 P125. Any other pattern leaves the radio buttons as they are.
            string str = Convert.ToString(this.BProfileData[0 + (0x100 * Define.NowProfile)], 2);
            if (str.Length < 8)
            {
                while (str.Length < 8)
                {
                    str = "0" + str;
                }
            }
            // Checking a button raises its Checked handler. P125_Checked handles all four names
            // and writes only while the window reports IsActive.
            switch (Convert.ToByte(str.Substring(4, 4), 2))
            {
                case 1:
                    this.P1000.IsChecked = true;
                    break;

                case 2:
                    this.P500.IsChecked = true;
                    break;

                case 4:
                    this.P250.IsChecked = true;
                    break;

                case 8:
                    this.P125.IsChecked = true;
                    break;
            }
            // Byte 2 is formatted as two hex digits, and only the second digit, the low nibble, is
            // used. Example: 0x2A gives "2A", digit "A" is 10, and the slider is set to 10; a low
            // nibble below 7, as in 0x23, puts the slider at its minimum.
            string s = $"{this.BProfileData[2 + (0x100 * Define.NowProfile)]:X2}";
            string str3 = s.Substring(1, 1);
            if (Convert.ToInt16(str3, 0x10) < 7)
            {
                this.LiftOFFSlider.Value = this.LiftOFFSlider.Minimum;
            }
            else if (Convert.ToInt16(str3, 0x10) > 15)
            {
                this.LiftOFFSlider.Value = this.LiftOFFSlider.Maximum;
            }
            else
            {
                this.LiftOFFSlider.Value = Convert.ToInt16(str3, 0x10);
            }
        }

        /// <summary>
        /// Lays out all four stages from bytes 7 to 14, stage n using byte 5+2n for X and 6+2n for
        /// Y, then loads the sliders for stage c. A stage whose X and Y bytes match shows only its
        /// combined box; otherwise it shows its separate X and Y boxes and labels. Boxes show the
        /// byte times 50, so 16 reads as 800.
        /// </summary>
        private void UpdateDPIUIValue(int c)
        {
            // Cleared first so the LinkB2 toggles below run their handlers without copying slider
            // values into the bytes. Each branch sets it true again just before assigning a
            // slider.
            this.windowisactive = false;
            (this.LinkB2.Background as ImageBrush).ImageSource.ToString();
            // Stage 1 uses bytes 7 and 8, stage 2 bytes 9 and 10, stage 3 bytes 11 and 12, and
            // stage 4 bytes 13 and 14.
            if (this.BProfileData[7 + (0x100 * Define.NowProfile)] == this.BProfileData[8 + (0x100 * Define.NowProfile)])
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
            if (this.BProfileData[9 + (0x100 * Define.NowProfile)] == this.BProfileData[10 + (0x100 * Define.NowProfile)])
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
            if (this.BProfileData[11 + (0x100 * Define.NowProfile)] == this.BProfileData[12 + (0x100 * Define.NowProfile)])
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
            if (this.BProfileData[13 + (0x100 * Define.NowProfile)] == this.BProfileData[14 + (0x100 * Define.NowProfile)])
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
            // The combined box shows the X byte, which equals the Y byte whenever that box is the
            // one shown.
            this.T1X.Text = (BProfileData[7 + 0x100 * Define.NowProfile] * 50).ToString();
            this.T1Y.Text = (BProfileData[8 + 0x100 * Define.NowProfile] * 50).ToString();
            this.T1XY.Text = (BProfileData[7 + 0x100 * Define.NowProfile] * 50).ToString();
            this.T2X.Text = (BProfileData[9 + 0x100 * Define.NowProfile] * 50).ToString();
            this.T2Y.Text = (BProfileData[10 + 0x100 * Define.NowProfile] * 50).ToString();
            this.T2XY.Text = (BProfileData[9 + 0x100 * Define.NowProfile] * 50).ToString();
            this.T3X.Text = (BProfileData[11 + 0x100 * Define.NowProfile] * 50).ToString();
            this.T3Y.Text = (BProfileData[12 + 0x100 * Define.NowProfile] * 50).ToString();
            this.T3XY.Text = (BProfileData[11 + 0x100 * Define.NowProfile] * 50).ToString();
            this.T4X.Text = (BProfileData[13 + 0x100 * Define.NowProfile] * 50).ToString();
            this.T4Y.Text = (BProfileData[14 + 0x100 * Define.NowProfile] * 50).ToString();
            this.T4XY.Text = (BProfileData[13 + 0x100 * Define.NowProfile] * 50).ToString();
            // c is the active stage, 0 to 3; any other value leaves the sliders untouched.
            switch (c)
            {
                case 0:
                    // Equal bytes: setting IsChecked true then false makes Unchecked fire even if
                    // LinkB2 was already unchecked, because WPF raises it only on a change. This
                    // switches to the combined slider while windowisactive is false.
                    if (this.BProfileData[7 + 0x100 * Define.NowProfile] == this.BProfileData[8 + 0x100 * Define.NowProfile])
                    {
                        this.LinkB2.IsChecked = true;
                        this.LinkB2.IsChecked = false;
                        // Re-armed before the slider assignment so SenSlider_ValueChanged stores
                        // the value when the slider actually moves. The slider holds half the byte
                        // by integer division and the store doubles it: 16 gives 8 and is stored
                        // as 16, and an odd byte such as 17 also gives 8 and is stored as 16.
                        this.windowisactive = true;
                        this.SenSlider.Value = (BProfileData[7 + 0x100 * Define.NowProfile]) / 2;
                    }
                    else
                    {
                        // Different bytes: the split slider grid is shown directly, and the
                        // false-then-true toggle makes Checked fire so the active stage's X and Y
                        // boxes are shown.
                        this.SenSliderGrid.Visibility = Visibility.Visible;
                        this.SenSlider.Visibility = Visibility.Hidden;
                        this.XY.Visibility = Visibility.Hidden;
                        this.LinkB2.IsChecked = false;
                        this.LinkB2.IsChecked = true;
                        // Each split slider gets half its own byte, and SenSlider_ValueChanged
                        // stores twice that into the matching X or Y byte of the stage in front.
                        this.windowisactive = true;
                        this.SenSliderX.Value = (BProfileData[7 + 0x100 * Define.NowProfile]) / 2;
                        this.SenSliderY.Value = (BProfileData[8 + 0x100 * Define.NowProfile]) / 2;
                    }
                    break;
                // Same steps as case 0, for stage 2 with bytes 9 and 10.
                case 1:
                    if (this.BProfileData[9 + 0x100 * Define.NowProfile] == this.BProfileData[10 + 0x100 * Define.NowProfile])
                    {
                        this.LinkB2.IsChecked = true;
                        this.LinkB2.IsChecked = false;
                        this.windowisactive = true;
                        this.SenSlider.Value = (BProfileData[9 + 0x100 * Define.NowProfile]) / 2;
                    }
                    else
                    {
                        this.SenSliderGrid.Visibility = Visibility.Visible;
                        this.SenSlider.Visibility = Visibility.Hidden;
                        this.XY.Visibility = Visibility.Hidden;
                        this.LinkB2.IsChecked = false;
                        this.LinkB2.IsChecked = true;
                        this.windowisactive = true;
                        this.SenSliderX.Value = (BProfileData[9 + 0x100 * Define.NowProfile]) / 2;
                        this.SenSliderY.Value = (BProfileData[10 + 0x100 * Define.NowProfile]) / 2;
                    }
                    break;
                // Same steps for stage 3 with bytes 11 and 12.
                case 2:
                    if (this.BProfileData[11 + 0x100 * Define.NowProfile] == this.BProfileData[12 + 0x100 * Define.NowProfile])
                    {
                        this.LinkB2.IsChecked = true;
                        this.LinkB2.IsChecked = false;
                        this.windowisactive = true;
                        this.SenSlider.Value = (BProfileData[11 + 0x100 * Define.NowProfile]) / 2;
                    }
                    else
                    {
                        this.SenSliderGrid.Visibility = Visibility.Visible;
                        this.SenSlider.Visibility = Visibility.Hidden;
                        this.XY.Visibility = Visibility.Hidden;
                        this.LinkB2.IsChecked = false;
                        this.LinkB2.IsChecked = true;
                        this.windowisactive = true;
                        this.SenSliderX.Value = (BProfileData[11 + 0x100 * Define.NowProfile]) / 2;
                        this.SenSliderY.Value = (BProfileData[12 + 0x100 * Define.NowProfile]) / 2;
                    }
                    break;
                // Same steps for stage 4 with bytes 13 and 14.
                case 3:
                    if (this.BProfileData[13 + 0x100 * Define.NowProfile] == this.BProfileData[14 + 0x100 * Define.NowProfile])
                    {
                        this.LinkB2.IsChecked = true;
                        this.LinkB2.IsChecked = false;
                        this.windowisactive = true;
                        this.SenSlider.Value = (BProfileData[13 + 0x100 * Define.NowProfile]) / 2;
                    }
                    else
                    {
                        this.SenSliderGrid.Visibility = Visibility.Visible;
                        this.SenSlider.Visibility = Visibility.Hidden;
                        this.XY.Visibility = Visibility.Hidden;
                        this.LinkB2.IsChecked = false;
                        this.LinkB2.IsChecked = true;
                        this.windowisactive = true;
                        this.SenSliderX.Value = (BProfileData[13 + 0x100 * Define.NowProfile]) / 2;
                        this.SenSliderY.Value = (BProfileData[14 + 0x100 * Define.NowProfile]) / 2;
                    }
                    break;
            }
        }

        /// <summary>
        /// Window hook added in Window_Loaded. For message 0xFF whose wParam is one of two specific
        /// codes, it reloads the dialog from EEPROM.EEPROMAddress.ProfileData under a wait cursor.
        /// It never sets handled and returns zero, so every message goes on to normal processing.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (Msg == 0xff)
            {
                int num = (int) wParam;
                if ((num == 0xa203) || (num == 0xa303))
                {
                    this.Cursor = Cursors.Wait;
                    // initData rebuilds both the working copy and the baseline from the shared
                    // array, so edits not yet committed with OK are dropped.
                    this.initData(EEPROM.EEPROMAddress.ProfileData);
                    this.Cursor = null;
                }
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// The hook needs the window handle, which exists only once the window has a native window,
        /// so it is added here rather than in the constructor.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(new HwndSourceHook(this.WndProc));
            this.windowisactive = true;
            // Disabling Apply here clears the enabled state that the slider and stage handlers may
            // have set while initData filled the controls during construction.
            this.ApplyB.IsEnabled = false;
        }

        /// <summary>
        /// Drags the window only when the last recorded position is in the top strip, left of x 545
        /// and above y 33. DragMove throws InvalidOperationException when the left button is no
        /// longer down, and that case is swallowed.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if ((this.WindowMouseXY.X < 545.0) && (this.WindowMouseXY.Y < 33.0))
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
            System.Windows.Point position = Mouse.GetPosition(this);
            this.WindowMouseXY = position;
        }

        /// <summary>
        /// Hover swaps the Apply label's background image; MouseLeave puts back the other image.
        /// </summary>
        private void ApplyB_MouseEnter(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), this.Color1);
        }

        private void ApplyB_MouseLeave(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), this.Color1);
        }

        /// <summary>
        /// Marks the press handled so handlers further up the tree that skip handled events ignore
        /// it.
        /// </summary>
        private void ApplyB_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Restores the profile block from EEPROM.EEPROMAddress.ProfileData, sends each restored
        /// byte, and closes the dialog with a false result.
        /// </summary>
        private void CancelB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            for (int i = 0; 0x100 > i; i++)
            {
                // Compares EEPROM.EEPROMAddress.ProfileData with BProfileData and BProfileRawData,
                // so bytes already sent by Apply are sent back with their old values too. Apply
                // never updates that array.
                if (this.BProfileData[i + (0x100 * Define.NowProfile)] != EEPROM.EEPROMAddress.ProfileData[i + (0x100 * Define.NowProfile)] || this.BProfileRawData[i + (0x100 * Define.NowProfile)] != EEPROM.EEPROMAddress.ProfileData[i + (0x100 * Define.NowProfile)])
                {
                    this.BProfileData[i + (0x100 * Define.NowProfile)] = EEPROM.EEPROMAddress.ProfileData[i + (0x100 * Define.NowProfile)];
                    // Report layout used here, in OK and in Apply: fixed leading bytes, then the
                    // byte's offset inside the profile block (0 to 255), then its value. The
                    // profile number is not part of the report.
                    MainPage.Functions.SetFeature(new byte[] { 0, 0xc4, 15, 0, (byte) i, this.BProfileData[i + (0x100 * Define.NowProfile)] }, Define.MouseDevice, 9);
                }
            }
            // Setting DialogResult closes a window shown with ShowDialog and returns the value
            // from that call.
            base.DialogResult = false;
        }

        /// <summary>
        /// Commits the working copy: each byte of the profile block that differs from the shared
        /// EEPROM.EEPROMAddress.ProfileData array, or from the baseline, is written into that array
        /// and sent to Define.MouseDevice, and the dialog closes with a true result.
        /// </summary>
        private void OKB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            for (int i = 0; 0x100 > i; i++)
            {
                // The baseline test covers a byte changed back after Apply. Example: the array
                // holds 10, the user sets 12 and clicks Apply, so the device has 12, then sets 10
                // again; the working copy equals the array, but the baseline 12 differs, so 10 is
                // sent again.
                if (this.BProfileData[i + (0x100 * Define.NowProfile)] != EEPROM.EEPROMAddress.ProfileData[i + (0x100 * Define.NowProfile)] || this.BProfileRawData[i + (0x100 * Define.NowProfile)] != this.BProfileData[i + (0x100 * Define.NowProfile)])
                {
                    EEPROM.EEPROMAddress.ProfileData[i + (0x100 * Define.NowProfile)] = this.BProfileData[i + (0x100 * Define.NowProfile)];
                    MainPage.Functions.SetFeature(new byte[] { 0, 0xc4, 15, 0, (byte) i, this.BProfileData[i + (0x100 * Define.NowProfile)] }, Define.MouseDevice, 9);
                }
            }
            base.DialogResult = true;
        }

        private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            for (int i = 0; 0x100 > i; i++)
            {
                // Sends only the bytes changed since load or the last Apply, then copies each one
                // into the baseline, so a second click with no new edits sends nothing. OK later
                // writes these bytes into the shared array.
                if (this.BProfileData[i + (0x100 * Define.NowProfile)] != this.BProfileRawData[i + (0x100 * Define.NowProfile)])
                {
                    this.BProfileRawData[i + (0x100 * Define.NowProfile)] = this.BProfileData[i + (0x100 * Define.NowProfile)];
                    MainPage.Functions.SetFeature(new byte[] { 0, 0xc4, 15, 0, (byte) i, this.BProfileData[i + (0x100 * Define.NowProfile)] }, Define.MouseDevice, 9);
                }
            }
            // Stays disabled until a control handler enables it after the next edit.
            this.ApplyB.IsEnabled = false;
        }

        /// <summary>
        /// Stores a new stage count from DLEVELS: the count (index + 1) goes into the high nibble
        /// of byte 6, bits 4 and 5 are kept, and the active stage in the low two bits is clamped to
        /// the last allowed stage. Example: 0x32 is "00110010", three stages with stage 2 active;
        /// choosing index 0 finds "10" greater than 0, resets it to "00", brings D1 to the front
        /// and stores "00010000", which is 0x10.
        /// </summary>
        private void DLEVELS_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string s = Convert.ToString(this.BProfileData[6 + (0x100 * Define.NowProfile)], 2);
            if (s.Length < 8)
            {
                while (s.Length < 8)
                {
                    s = "0" + s;
                }
            }
            // Positions refer to the padded string: characters 6 and 7 are the two lowest bits
            // (the active stage), and characters 4 and 5 are the two bits above them.
            string str2 = s.Substring(6, 2);
            string str3 = s.Substring(4, 2);
            switch (this.DLEVELS.SelectedIndex)
            {
                case 0:
                    if (Convert.ToInt16(str2, 2) > 0)
                    {
                        Panel.SetZIndex(this.D1, 1);
                        Panel.SetZIndex(this.D2, 0);
                        Panel.SetZIndex(this.D3, 0);
                        Panel.SetZIndex(this.D4, 0);
                        str2 = "00";
                    }
                    s = "0001" + str3 + str2;
                    this.BProfileData[6 + (0x100 * Define.NowProfile)] = Convert.ToByte(s, 2);
                    // Only the first N stage grids stay visible for N stages.
                    this.D1.Visibility = Visibility.Visible;
                    this.D2.Visibility = Visibility.Hidden;
                    this.D3.Visibility = Visibility.Hidden;
                    this.D4.Visibility = Visibility.Hidden;
                    break;

                case 1:
                    if (Convert.ToInt16(str2, 2) > 1)
                    {
                        Panel.SetZIndex(this.D1, 0);
                        Panel.SetZIndex(this.D2, 1);
                        Panel.SetZIndex(this.D3, 0);
                        Panel.SetZIndex(this.D4, 0);
                        str2 = "01";
                    }
                    s = "0010" + str3 + str2;
                    this.BProfileData[6 + (0x100 * Define.NowProfile)] = Convert.ToByte(s, 2);
                    this.D1.Visibility = Visibility.Visible;
                    this.D2.Visibility = Visibility.Visible;
                    this.D3.Visibility = Visibility.Hidden;
                    this.D4.Visibility = Visibility.Hidden;
                    break;

                case 2:
                    if (Convert.ToInt16(str2, 2) > 2)
                    {
                        Panel.SetZIndex(this.D1, 0);
                        Panel.SetZIndex(this.D2, 0);
                        Panel.SetZIndex(this.D3, 1);
                        Panel.SetZIndex(this.D4, 0);
                        str2 = "10";
                    }
                    s = "0011" + str3 + str2;
                    this.BProfileData[6 + (0x100 * Define.NowProfile)] = Convert.ToByte(s, 2);
                    this.D1.Visibility = Visibility.Visible;
                    this.D2.Visibility = Visibility.Visible;
                    this.D3.Visibility = Visibility.Visible;
                    this.D4.Visibility = Visibility.Hidden;
                    break;

                case 3:
                    if (Convert.ToInt16(str2, 2) > 3)
                    {
                        Panel.SetZIndex(this.D1, 0);
                        Panel.SetZIndex(this.D2, 0);
                        Panel.SetZIndex(this.D3, 0);
                        Panel.SetZIndex(this.D4, 1);
                        str2 = "11";
                    }
                    s = "0100" + str3 + str2;
                    this.BProfileData[6 + (0x100 * Define.NowProfile)] = Convert.ToByte(s, 2);
                    this.D1.Visibility = Visibility.Visible;
                    this.D2.Visibility = Visibility.Visible;
                    this.D3.Visibility = Visibility.Visible;
                    this.D4.Visibility = Visibility.Visible;
                    break;
            }
            // Passes the possibly clamped active stage so the boxes and sliders show that stage.
            // Apply is enabled because byte 6 may have changed.
            this.UpdateDPIUIValue(Convert.ToByte(str2, 2));
            this.ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Marks presses on a stage grid handled; the stage is chosen on button up.
        /// </summary>
        private void D1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Shared button-up handler for the grids D1 to D4, told apart by the sender's Name; the
        /// text boxes' PreviewMouseLeftButtonUp handlers also call it with a grid as sender. It
        /// writes the stage index into the two lowest bits of byte 6, keeps the other six bits,
        /// brings that grid to the front and loads that stage's sliders as UpdateDPIUIValue does.
        /// Example: 0x31 is "00110001"; clicking D3 gives "001100" + "10", which is 0x32.
        /// </summary>
        private void D1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Cleared so the LinkB2 toggles below run their handlers without copying slider
            // values. Each branch sets it again before assigning slider values.
            this.windowisactive = false;
            (this.LinkB2.Background as ImageBrush).ImageSource.ToString();
            string s = Convert.ToString(this.BProfileData[6 + (0x100 * Define.NowProfile)], 2);
            if (s.Length < 8)
            {
                while (s.Length < 8)
                {
                    s = "0" + s;
                }
            }
            if (((Grid) sender).Name == "D1")
            {
                this.BProfileData[6 + (0x100 * Define.NowProfile)] = Convert.ToByte(s.Substring(0, 6) + "00", 2);
                Panel.SetZIndex(this.D1, 1);
                Panel.SetZIndex(this.D2, 0);
                Panel.SetZIndex(this.D3, 0);
                Panel.SetZIndex(this.D4, 0);
                // Same link toggle as in UpdateDPIUIValue: the true-then-false or false-then-true
                // pair makes the final event fire whatever LinkB2's state was.
                if (BProfileData[7 + 0x100 * Define.NowProfile] == BProfileData[8 + 0x100 * Define.NowProfile])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = BProfileData[7 + 0x100 * Define.NowProfile] / 2;
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderX.Value = BProfileData[7 + 0x100 * Define.NowProfile] / 2;
                    SenSliderY.Value = BProfileData[8 + 0x100 * Define.NowProfile] / 2;
                }
            }
            else if (((Grid) sender).Name == "D2")
            {
                this.BProfileData[6 + (0x100 * Define.NowProfile)] = Convert.ToByte(s.Substring(0, 6) + "01", 2);
                Panel.SetZIndex(this.D1, 0);
                Panel.SetZIndex(this.D2, 1);
                Panel.SetZIndex(this.D3, 0);
                Panel.SetZIndex(this.D4, 0);
                if (BProfileData[9 + 0x100 * Define.NowProfile] == BProfileData[10 + 0x100 * Define.NowProfile])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = BProfileData[9 + 0x100 * Define.NowProfile] / 2;
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderX.Value = BProfileData[9 + 0x100 * Define.NowProfile] / 2;
                    SenSliderY.Value = BProfileData[10 + 0x100 * Define.NowProfile] / 2;
                }
            }
            else if (((Grid) sender).Name == "D3")
            {
                this.BProfileData[6 + (0x100 * Define.NowProfile)] = Convert.ToByte(s.Substring(0, 6) + "10", 2);
                Panel.SetZIndex(this.D1, 0);
                Panel.SetZIndex(this.D2, 0);
                Panel.SetZIndex(this.D3, 1);
                Panel.SetZIndex(this.D4, 0);
                if (BProfileData[11 + 0x100 * Define.NowProfile] == BProfileData[12 + 0x100 * Define.NowProfile])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = BProfileData[11 + 0x100 * Define.NowProfile] / 2;
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderX.Value = BProfileData[11 + 0x100 * Define.NowProfile] / 2;
                    SenSliderY.Value = BProfileData[12 + 0x100 * Define.NowProfile] / 2;
                }
            }
            else if (((Grid)sender).Name == "D4")
            {
                this.BProfileData[6 + (0x100 * Define.NowProfile)] = Convert.ToByte(s.Substring(0, 6) + "11", 2);
                Panel.SetZIndex(this.D1, 0);
                Panel.SetZIndex(this.D2, 0);
                Panel.SetZIndex(this.D3, 0);
                Panel.SetZIndex(this.D4, 1);
                if (BProfileData[13 + 0x100 * Define.NowProfile] == BProfileData[14 + 0x100 * Define.NowProfile])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = BProfileData[13 + 0x100 * Define.NowProfile] / 2;
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderX.Value = BProfileData[13 + 0x100 * Define.NowProfile] / 2;
                    SenSliderY.Value = BProfileData[14 + 0x100 * Define.NowProfile] / 2;
                }
            }
            // Enabled even when the clicked stage was already the active one.
            this.ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Shared by SenSlider (both axes), SenSliderX and SenSliderY, told apart by Name. While
        /// windowisactive is set, it rounds the value to a whole number and stores twice that into
        /// the bytes of the stage whose grid has z-index 1. It also moves the value label along the
        /// track and shows the stored byte times 50. If no stage grid is in front, nothing is
        /// stored, but Apply is still enabled.
        /// </summary>
        private void SenSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (windowisactive)
            {
                if ((X != null && Y != null) && XY != null)
                {
                    ((Slider)sender).Value = Convert.ToInt32(((Slider)sender).Value);
                    // Convert.ToInt32 rounds to the nearest whole number, so 8.4 becomes 8.
                    // Assigning the rounded value raises this handler again, and that call stores
                    // the same result. The byte is 16 and the label reads 800.
                    byte value = (byte)(((Slider)sender).Value * 2.0);
                    if (((Slider)sender).Name == "SenSliderX")
                    {
                        // The label sits 11 units in plus 6.6 per step above 1: a value of 10
                        // gives a left margin of 70.4.
                        X.Margin = new Thickness((
                                                    11
                                                    + (((Slider)sender).Value - 1) * (6.6))
                                                , 4, 0, 0);
                        X.Content = value * 50;
                        // The first grid found with z-index 1 receives the value, tested in order
                        // D1 to D4.
                        if (Panel.GetZIndex(this.D1) == 1)
                        {
                            BProfileData[7 + 0x100 * Define.NowProfile] = value;
                            T1X.Text = X.Content.ToString();
                        }
                        else if (Panel.GetZIndex(this.D2) == 1)
                        {
                            BProfileData[9 + 0x100 * Define.NowProfile] = value;
                            T2X.Text = X.Content.ToString();
                        }
                        else if (Panel.GetZIndex(this.D3) == 1)
                        {
                            BProfileData[11 + 0x100 * Define.NowProfile] = value;
                            T3X.Text = X.Content.ToString();
                        }
                        else if (Panel.GetZIndex(this.D4) == 1)
                        {
                            BProfileData[13 + 0x100 * Define.NowProfile] = value;
                            T4X.Text = X.Content.ToString();
                        }
                    }
                    else if (((Slider)sender).Name == "SenSliderY")
                    {
                        Y.Margin = new Thickness((
                                                    11
                                                    + (((Slider)sender).Value - 1) * (6.6))
                                                , 33, 0, 0);
                        Y.Content = value * 50;
                        if (Panel.GetZIndex(this.D1) == 1)
                        {
                            T1Y.Text = Y.Content.ToString();
                            BProfileData[8 + 0x100 * Define.NowProfile] = value;
                        }
                        else if (Panel.GetZIndex(this.D2) == 1)
                        {
                            BProfileData[10 + 0x100 * Define.NowProfile] = value;
                            T2Y.Text = Y.Content.ToString();
                        }
                        else if (Panel.GetZIndex(this.D3) == 1)
                        {
                            BProfileData[12 + 0x100 * Define.NowProfile] = value;
                            T3Y.Text = Y.Content.ToString();
                        }
                        else if (Panel.GetZIndex(this.D4) == 1)
                        {
                            BProfileData[14 + 0x100 * Define.NowProfile] = value;
                            T4Y.Text = Y.Content.ToString();
                        }
                    }
                    else if (((Slider)sender).Name == "SenSlider")
                    {
                        // The combined label starts at 80 instead, so a value of 10 gives 139.4.
                        XY.Margin = new Thickness((
                                                    80
                                                    + (((Slider)sender).Value - 1) * (6.6))
                                                , 214, 0, 0);
                        XY.Content = value * 50;
                        // The combined slider writes the same byte to X and Y, keeping the pair
                        // equal so UpdateDPIUIValue shows this stage's combined box.
                        if (Panel.GetZIndex(this.D1) == 1)
                        {
                            BProfileData[7 + 0x100 * Define.NowProfile] = value;
                            BProfileData[8 + 0x100 * Define.NowProfile] = value;
                            T1XY.Text = XY.Content.ToString();
                        }
                        else if (Panel.GetZIndex(this.D2) == 1)
                        {
                            BProfileData[9 + 0x100 * Define.NowProfile] = value;
                            BProfileData[10 + 0x100 * Define.NowProfile] = value;
                            T2XY.Text = XY.Content.ToString();
                        }
                        else if (Panel.GetZIndex(this.D3) == 1)
                        {
                            BProfileData[11 + 0x100 * Define.NowProfile] = value;
                            BProfileData[12 + 0x100 * Define.NowProfile] = value;
                            T3XY.Text = XY.Content.ToString();
                        }
                        else if (Panel.GetZIndex(this.D4) == 1)
                        {
                            BProfileData[13 + 0x100 * Define.NowProfile] = value;
                            BProfileData[14 + 0x100 * Define.NowProfile] = value;
                            T4XY.Text = XY.Content.ToString();
                        }
                    }
                }
                this.ApplyB.IsEnabled = true;
            }
        }

        /// <summary>
        /// Shared Checked handler for P125, P250, P500 and P1000, told apart by Name. It replaces
        /// the low nibble of byte 0 with one set bit for the chosen button and keeps the high
        /// nibble: 0x21 with P125 becomes "0010" + "1000", which is 0x28. It tests the window's
        /// IsActive property, which is false before the window is shown, so buttons checked by
        /// initData during construction store nothing.
        /// </summary>
        private void P125_Checked(object sender, RoutedEventArgs e)
        {
            if (this.IsActive)
            {
                string s = Convert.ToString(this.BProfileData[0 + (0x100 * Define.NowProfile)], 2);
                if (s.Length < 8)
                {
                    while (s.Length < 8)
                    {
                        s = "0" + s;
                    }
                }
                if (((RadioButton) sender).Name == "P125")
                {
                    this.BProfileData[0 + (0x100 * Define.NowProfile)] = Convert.ToByte(s.Substring(0, 4) + "1000", 2);
                }
                else if (((RadioButton) sender).Name == "P250")
                {
                    this.BProfileData[0 + (0x100 * Define.NowProfile)] = Convert.ToByte(s.Substring(0, 4) + "0100", 2);
                }
                else if (((RadioButton) sender).Name == "P500")
                {
                    this.BProfileData[0 + (0x100 * Define.NowProfile)] = Convert.ToByte(s.Substring(0, 4) + "0010", 2);
                }
                else if (((RadioButton) sender).Name == "P1000")
                {
                    this.BProfileData[0 + (0x100 * Define.NowProfile)] = Convert.ToByte(s.Substring(0, 4) + "0001", 2);
                }
                this.ApplyB.IsEnabled = true;
            }
        }

        private void LiftOFFSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        /// <summary>
        /// Lets only the digit keys of the top row and the number pad through; any other key is
        /// marked handled here.
        /// </summary>
        private void T1X_KeyDown(object sender, KeyEventArgs e)
        {
            if (((e.Key < Key.D0) || (e.Key > Key.D9)) && ((e.Key < Key.NumPad0) || (e.Key > Key.NumPad9)))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Shared by the separate X and Y boxes. Text is cut to four characters and capped at 5000.
        /// Empty or non-numeric text makes Convert throw, and those exceptions are ignored.
        /// Changing Text inside this handler raises it again, and the caret is moved to the end
        /// after each pass.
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
            if (this.windowisactive)
            {
                // A name containing "X" drives SenSliderX; any other name drives SenSliderY.
                if (((TextBox)sender).Name.Contains("X"))
                {
                    try
                    {
                        // Integer division by 100, so "1250" sets 12. When the slider moves,
                        // SenSlider_ValueChanged writes its own figure, the slider value times
                        // 100, back into the active stage's box.
                        this.SenSliderX.Value = Convert.ToInt32(((TextBox)sender).Text) / 100;
                    }
                    catch (SystemException)
                    {
                    }
                }
                else
                {
                    try
                    {
                        this.SenSliderY.Value = Convert.ToInt32(((TextBox)sender).Text) / 100;
                    }
                    catch (SystemException)
                    {
                    }
                }
            }
            ((TextBox)sender).Select(((TextBox)sender).Text.Length, 0);
        }

        /// <summary>
        /// Clicking a box of a stage that is not in front first selects that stage through the
        /// shared grid handler, then gives the box focus.
        /// </summary>
        private void T1X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(this.D1) == 0)
            {
                this.D1_MouseLeftButtonUp(this.D1, e);
                ((System.Windows.Controls.Control)sender).Focus();
            }
        }

        /// <summary>
        /// Same as the stage 1 box, for stage 2 and grid D2.
        /// </summary>
        private void T2X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(this.D2) == 0)
            {
                this.D1_MouseLeftButtonUp(this.D2, e);
                ((System.Windows.Controls.Control) sender).Focus();
            }
        }

        /// <summary>
        /// Same as the stage 1 box, for stage 3 and grid D3.
        /// </summary>
        private void T3X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(this.D3) == 0)
            {
                this.D1_MouseLeftButtonUp(this.D3, e);
                ((System.Windows.Controls.Control) sender).Focus();
            }
        }

        /// <summary>
        /// Same as the stage 1 box, for stage 4 and grid D4.
        /// </summary>
        private void T4X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(this.D4) == 0)
            {
                this.D1_MouseLeftButtonUp(this.D4, e);
                ((Control)sender).Focus();
            }
        }

        /// <summary>
        /// Same trimming, capping and ignored conversion errors as T1X_TextChanged, but for the
        /// combined boxes, which all drive SenSlider; "2000" sets it to 20.
        /// </summary>
        private void T1XY_TextChanged(object sender, TextChangedEventArgs e)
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
            if (this.windowisactive)
            {
                try
                {
                    this.SenSlider.Value = Convert.ToInt32(((TextBox)sender).Text) / 100;
                }
                catch (SystemException)
                {
                }
            }
            ((TextBox)sender).Select(((TextBox)sender).Text.Length, 0);
        }

        /// <summary>
        /// Switches to the split X and Y sliders. While windowisactive is set, both take the
        /// combined slider's value, and each change makes SenSlider_ValueChanged store it into that
        /// axis's byte of the active stage. Only the boxes of the stage in front switch from
        /// combined to separate.
        /// </summary>
        private void LinkB2_Checked(object sender, RoutedEventArgs e)
        {
            this.SenSliderGrid.Visibility = Visibility.Visible;
            this.SenSlider.Visibility = Visibility.Hidden;
            this.XY.Visibility = Visibility.Hidden;
            if (this.windowisactive)
            {
                this.SenSliderX.Value = this.SenSlider.Value;
                this.SenSliderY.Value = this.SenSlider.Value;
            }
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
            this.ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Switches back to the combined slider, which then stores its value into both bytes of the
        /// active stage. ValueChanged fires only on a real change, so an equal value is moved one
        /// step and set back so the store still happens. Example: with SenSlider 10, X 10 and Y 14,
        /// it goes to 11 and then 10, leaving both bytes at 20.
        /// </summary>
        private void LinkB2_Unchecked(object sender, RoutedEventArgs e)
        {
            this.SenSliderGrid.Visibility = Visibility.Hidden;
            this.SenSlider.Visibility = Visibility.Visible;
            this.XY.Visibility = Visibility.Visible;
            if (this.windowisactive)
            {
                if (this.SenSlider.Value != this.SenSliderX.Value)
                {
                    this.SenSlider.Value = this.SenSliderX.Value;
                }
                else if (this.SenSlider.Value == this.SenSlider.Minimum)
                {
                    // At the minimum the step goes up and at the maximum it goes down, so the
                    // temporary value stays inside the slider's range.
                    this.SenSlider.Value++;
                    this.SenSlider.Value = this.SenSliderX.Value;
                }
                else if (this.SenSlider.Value == this.SenSlider.Maximum)
                {
                    this.SenSlider.Value--;
                    this.SenSlider.Value = this.SenSliderX.Value;
                }
                else
                {
                    this.SenSlider.Value++;
                    this.SenSlider.Value = this.SenSliderX.Value;
                }
            }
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
            this.ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Clears any handled mark set by earlier tunneling handlers, so the press still reaches
        /// the box.
        /// </summary>
        private void T1X_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = false;
        }
    }
}
