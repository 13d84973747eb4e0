/*
 * Edits one profile's level settings for a mouse in a dialog. It copies a profile image and shows
 * the 0x100-byte block at 0x100 * Define.NowProfile in sliders, radio buttons and text boxes,
 * writing the user's changes back into that copy. Byte 5 packs the level count chosen in DLEVELS
 * and the active level index, and bytes 6 to 13 hold a Y and an X value for each of four levels,
 * shown times 100. Apply sends the bytes changed since the last Apply through
 * Functions.SetFeature, OK also copies changes into EEPROMAddress.ProfileData, and Cancel re-sends
 * the stored bytes. The active level is whichever of the grids D1 to D4 has z-index 1, and
 * windowisactive stops slider write-back while the UI is being filled from data.
 */
namespace PritaTix.WindowControl.L10MAIR
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Media;
    using EEPROM;
    using MainPage;

    public partial class LevelSetting : Window
    {
        /// <summary>
        /// Working copy of the whole profile image; edits land only in the 0x100-byte block at
        /// 0x100 * Define.NowProfile, and OK, Apply and Cancel compare that block byte by byte.
        /// </summary>
        private byte[] BProfileData;
        /// <summary>
        /// Snapshot of what was last sent with Apply, starting equal to the data passed in; Apply
        /// sends only the bytes that differ from it and then updates it, so a second Apply with no
        /// new edits sends no per-byte writes.
        /// </summary>
        private byte[] BProfileRawData;
        /// <summary>
        /// While false, SenSlider_ValueChanged and the text-box handlers write nothing back and the
        /// LinkB2 handlers copy no slider values; it is cleared while the UI is refilled from data
        /// and set true before the final slider value is assigned.
        /// </summary>
        private bool windowisactive;
        /// <summary>
        /// Last mouse position relative to the window, kept by Window_MouseMove and read by
        /// Window_MouseLeftButtonDown to decide whether a press starts a drag; it starts at (0, 0).
        /// </summary>
        private Point WindowMouseXY = new Point(0, 0);
        /// <summary>
        /// White brush passed to LabelSet.BackGround for both hover states of the Apply button.
        /// </summary>
        private SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0xff));

        /// <summary>
        /// 路徑UI索引分類
        /// </summary>
        private void PathUIString()
        {
            Functions.PathUIString(this.MainG.Children);
        }

        //---------------------------------------------------
        /// <summary>
        /// LevelSetting
        /// </summary>
        /// <param name="Data"></param>
        public LevelSetting(byte[] Data)
        {
            this.InitializeComponent();
            // Runs after InitializeComponent because it walks MainG.Children, which exist only
            // once the XAML has loaded.
            this.PathUIString();

            // Data must be at least 0x100 * (Define.NowProfile + 1) bytes long, since OK, Apply
            // and Cancel index all 0x100 bytes of the current profile block.
            this.initData(Data);
        }


        /// <summary>
        /// 傳入解析度
        /// </summary>
        private void SwitchDPI()
        {
            // Byte 5 of the profile block is turned into a binary string; Convert.ToString drops
            // leading zeros, so the loop below pads it to eight characters so that the fixed
            // Substring positions line up with bits 7 down to 0.
            string ADBProfile = Convert.ToString(this.BProfileData[0x05 + (0x100 * Define.NowProfile)], 2);
            string DpiSwitch;

            if (ADBProfile.Length < 8)
            {
                int Dflag = 0;
                while (ADBProfile.Length < 8)
                {
                    ADBProfile = "0" + ADBProfile;

                    Dflag++;
                }
            }

            // Characters 4 to 7 are the low nibble. Example: byte 0x31 gives "00110001"; the
            // nibble "0001" is 1, so D2 is raised to z-index 1, and characters 1 to 3, "011", give
            // 3, so DLEVELS selects index 2.
            DpiSwitch = ADBProfile.Substring(4, 4);

            // Only nibble values 0 to 3 move a grid to the top; a larger value, which happens when
            // bit 2 or bit 3 is set, leaves all four z-indexes as they were.
            switch (Convert.ToInt32(DpiSwitch, 2))
            {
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
                default:
                    break;
            }

            // Bits 6 to 4 hold a level count of 1 to 4, mapped to DLEVELS index count minus one; 0
            // or 5 to 7 leave the selection unchanged.
            switch (Convert.ToInt32(ADBProfile.Substring(1, 3), 2))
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
                default:
                    break;
            }

            // The same nibble is passed on as the active level index, so the switch in
            // UpdateDPIUIValue acts only for 0 to 3.
            this.UpdateDPIUIValue(Convert.ToByte(DpiSwitch, 2));
        }

        /// <summary>
        /// 傳入資料
        /// </summary>
        /// <param name="Data">傳入的資料</param>
        private void initData(byte[] Data)
        {
            // Both copies start equal to Data, so Apply has nothing to send until the user edits.
            // Copying, rather than keeping Data itself, leaves the caller's array untouched until
            // OK, which matters when Data is EEPROMAddress.ProfileData as in WndProc.
            this.BProfileData = new byte[Data.Length];
            this.BProfileRawData = new byte[Data.Length];

            for (int i = 0; i < Data.Length; i++)
            {
                this.BProfileData[i] = Data[i];
                this.BProfileRawData[i] = Data[i];
            }

            // SwitchDPI runs first so that the active level grid and the level count are set
            // before the remaining fields are read.
            this.SwitchDPI();

            // Byte 0 of the block, padded to eight bits like byte 5; its low nibble picks the
            // report-rate radio button.
            string ADBProfile = Convert.ToString(this.BProfileData[0x00 + (0x100 * Define.NowProfile)], 2);

            if (ADBProfile.Length < 8)
            {
                int Dflag = 0;
                while (ADBProfile.Length < 8)
                {
                    ADBProfile = "0" + ADBProfile;

                    Dflag++;
                }
            }

            // Only the one-hot values 1, 2, 4 and 8 check P1000, P500, P250 or P125; 3 and every
            // other value leave all the radio buttons as they were.
            switch (Convert.ToByte(ADBProfile.Substring(4, 4), 2))
            {
                case 0x01:
                    this.P1000.IsChecked = true;

                    break;
                case 0x02:
                    this.P500.IsChecked = true;

                    break;
                case 0x03:
                    break;
                case 0x04:
                    this.P250.IsChecked = true;

                    break;
                case 0x08:
                    this.P125.IsChecked = true;

                    break;

                default:
                    break;

            }
            ADBProfile = Convert.ToString(this.BProfileData[0x00 + (0x100 * Define.NowProfile) + 5], 2);

            if (ADBProfile.Length < 8)
            {
                int Dflag = 0;
                while (ADBProfile.Length < 8)
                {
                    ADBProfile = "0" + ADBProfile;

                    Dflag++;
                }
            }

            // Byte 1 is formatted as two hex digits and the second digit, its low nibble, sets the
            // lift-off slider. Example: 0x2A gives "2A", digit "A" is 10, so the slider shows 10;
            // 0x05 gives 5, which is under 7 and shows the slider minimum.
            ADBProfile = string.Format("{0:X2}", this.BProfileData[0x01 + (0x100 * Define.NowProfile)]);

            string savestr = ADBProfile.Substring(1, 1);

            if (Convert.ToInt16(savestr, 16) < 7)
            {
                this.LiftOFFSlider.Value = LiftOFFSlider.Minimum;                
            }
            else if (Convert.ToInt16(savestr, 16) > 15)
            {
                this.LiftOFFSlider.Value = this.LiftOFFSlider.Maximum;
            }
            else
            {
                this.LiftOFFSlider.Value = Convert.ToInt16(savestr, 16);
            }

        }

        /// <summary>
        /// 更新DPI數值
        /// </summary>
        private void UpdateDPIUIValue(int i)
        {
            // Cleared so that the LinkB2 toggles below only swap which controls are visible and do
            // not copy slider values into each other.
            this.windowisactive = false;

            string tmp = ((ImageBrush)this.LinkB2.Background).ImageSource.ToString();

            // For each level k from 0 to 3, bytes 6 + 2k (Y) and 7 + 2k (X) are compared. Equal
            // values show one combined box TkXY, and different values show the separate X and Y
            // boxes with their labels. Hidden boxes are also disabled so they take no input.
            if (this.BProfileData[0x06 + (0x100 * Define.NowProfile)] == this.BProfileData[0x07 + (0x100 * Define.NowProfile)])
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

            if (this.BProfileData[0x08 + (0x100 * Define.NowProfile)] == this.BProfileData[0x09 + (0x100 * Define.NowProfile)])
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

            if (this.BProfileData[0x0A + (0x100 * Define.NowProfile)] == this.BProfileData[0x0B + (0x100 * Define.NowProfile)])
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

            if (this.BProfileData[0x0C + (0x100 * Define.NowProfile)] == this.BProfileData[0x0D + (0x100 * Define.NowProfile)])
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

            // Each box shows its stored byte times 100, so a byte of 16 reads 1600; the combined
            // box takes the X byte, which equals the Y byte whenever that box is the one shown.
            this.T1Y.Text = (this.BProfileData[0x06 + (0x100 * Define.NowProfile)] * 100).ToString();
            this.T1X.Text = (this.BProfileData[0x07 + (0x100 * Define.NowProfile)] * 100).ToString();
            this.T1XY.Text = (this.BProfileData[0x07 + (0x100 * Define.NowProfile)] * 100).ToString();
            this.T2Y.Text = (this.BProfileData[0x08 + (0x100 * Define.NowProfile)] * 100).ToString();
            this.T2X.Text = (this.BProfileData[0x09 + (0x100 * Define.NowProfile)] * 100).ToString();
            this.T2XY.Text = (this.BProfileData[0x09 + (0x100 * Define.NowProfile)] * 100).ToString();
            this.T3Y.Text = (this.BProfileData[0x0A + (0x100 * Define.NowProfile)] * 100).ToString();
            this.T3X.Text = (this.BProfileData[0x0B + (0x100 * Define.NowProfile)] * 100).ToString();
            this.T3XY.Text = (this.BProfileData[0x0B + (0x100 * Define.NowProfile)] * 100).ToString();
            this.T4Y.Text = (this.BProfileData[0x0C + (0x100 * Define.NowProfile)] * 100).ToString();
            this.T4X.Text = (this.BProfileData[0x0D + (0x100 * Define.NowProfile)] * 100).ToString();
            this.T4XY.Text = (this.BProfileData[0x0D + (0x100 * Define.NowProfile)] * 100).ToString();

            // Only the level given by i drives the sliders. When its two bytes are equal, LinkB2
            // goes true then false so that Unchecked fires whatever its earlier state and the
            // single slider is shown; otherwise it goes false then true so that Checked fires and
            // the X and Y sliders are shown.
            switch (i)
            {
                case 00:
                    if (this.BProfileData[0x06 + (0x100 * Define.NowProfile)] == this.BProfileData[0x07 + (0x100 * Define.NowProfile)])
                    { 
                        this.LinkB2.IsChecked = true;

                        this.LinkB2.IsChecked = false;

                        // Set before the slider value is assigned so that SenSlider_ValueChanged
                        // accepts it, writes it back into the same bytes and moves the value
                        // label.
                        this.windowisactive = true;

                        this.SenSlider.Value = this.BProfileData[0x07 + (0x100 * Define.NowProfile)];
                    }
                    else
                    {

                        this.SenSliderGrid.Visibility = Visibility.Visible;
                        this.SenSlider.Visibility = Visibility.Hidden;
                        this.XY.Visibility = Visibility.Hidden; 
                        this.LinkB2.IsChecked = false;
                        this.LinkB2.IsChecked = true;

                        this.windowisactive = true;

                        // Y comes from the even byte and X from the odd byte, matching the offsets
                        // SenSlider_ValueChanged writes back to.
                        this.SenSliderY.Value = this.BProfileData[0x06 + (0x100 * Define.NowProfile)];
                        this.SenSliderX.Value = this.BProfileData[0x07 + (0x100 * Define.NowProfile)];
                    }

                    break;
                case 01:
                    if (this.BProfileData[0x08 + (0x100 * Define.NowProfile)] == this.BProfileData[0x09 + (0x100 * Define.NowProfile)])
                    {
                        this.LinkB2.IsChecked = true;

                        this.LinkB2.IsChecked = false;

                        this.windowisactive = true;

                        this.SenSlider.Value = this.BProfileData[0x09 + (0x100 * Define.NowProfile)];
                    }
                    else
                    {

                        this.SenSliderGrid.Visibility = Visibility.Visible;
                        this.SenSlider.Visibility = Visibility.Hidden;
                        this.XY.Visibility = Visibility.Hidden;

                        this.LinkB2.IsChecked = false;
                        this.LinkB2.IsChecked = true;

                        this.windowisactive = true;

                        this.SenSliderY.Value = this.BProfileData[0x08 + (0x100 * Define.NowProfile)];
                        this.SenSliderX.Value = this.BProfileData[0x09 + (0x100 * Define.NowProfile)];
                    }

                    break;
                case 02:
                    if (this.BProfileData[0x0A + (0x100 * Define.NowProfile)] == this.BProfileData[0x0B + (0x100 * Define.NowProfile)])
                    {
                        this.LinkB2.IsChecked = true;

                        this.LinkB2.IsChecked = false;

                        this.windowisactive = true;

                        this.SenSlider.Value = this.BProfileData[0x0B + (0x100 * Define.NowProfile)];
                    }
                    else
                    {
                        this.SenSliderGrid.Visibility = Visibility.Visible;
                        this.SenSlider.Visibility = Visibility.Hidden;
                        this.XY.Visibility = Visibility.Hidden;
                        this.LinkB2.IsChecked = false;
                        this.LinkB2.IsChecked = true;

                        this.windowisactive = true;

                        this.SenSliderY.Value = this.BProfileData[0x0A + (0x100 * Define.NowProfile)];
                        this.SenSliderX.Value = this.BProfileData[0x0B + (0x100 * Define.NowProfile)];
                    }

                    break;
                case 03:
                    if (this.BProfileData[0x0C + (0x100 * Define.NowProfile)] == this.BProfileData[0x0D + (0x100 * Define.NowProfile)])
                    {
                        this.LinkB2.IsChecked = true;

                        this.LinkB2.IsChecked = false;

                        this.windowisactive = true;

                        this.SenSlider.Value = this.BProfileData[0x0D + (0x100 * Define.NowProfile)];
                    }
                    else
                    {

                        this.SenSliderGrid.Visibility = Visibility.Visible;
                        this.SenSlider.Visibility = Visibility.Hidden;
                        this.XY.Visibility = Visibility.Hidden;
                        this.LinkB2.IsChecked = false;
                        this.LinkB2.IsChecked = true;

                        this.windowisactive = true;

                        this.SenSliderY.Value = this.BProfileData[0x0C + (0x100 * Define.NowProfile)];
                        this.SenSliderX.Value = this.BProfileData[0x0D + (0x100 * Define.NowProfile)];
                    }

                    break;
            }
        }

        /// <summary>
        /// Hooked into the window's message loop by Window_Loaded. For message 0xFF with wParam
        /// 0xA203 or 0xA303 it reloads the whole UI from EEPROMAddress.ProfileData under a wait
        /// cursor. Every message returns zero with handled left false, so normal processing still
        /// happens.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (Msg == 0xFF)
            {
                int Value = (int)wParam;

                if (Value == 0xA203 || Value == 0xA303)
                {
                    this.Cursor = Cursors.Wait;

                    // initData copies the array again, so both the working copy and the Apply
                    // snapshot are reset and any edits not yet sent with OK are replaced.
                    this.initData(EEPROMAddress.ProfileData);

                    this.Cursor = null;
                }
            }

            return IntPtr.Zero;
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ((HwndSource)HwndSource.FromHwnd(new WindowInteropHelper(this).Handle)).AddHook(new HwndSourceHook(this.WndProc));

            this.windowisactive = true;
            // Apply starts disabled after the constructor's first fill, so only later edits enable
            // it.
            this.ApplyB.IsEnabled = false;
        }

        /// <summary>
        /// Window鍵按下
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only presses in the top strip, left of x 545 and above y 33, drag the window.
                // The position used is the last one Window_MouseMove recorded, so a press with no
                // earlier move counts as (0, 0). DragMove throws InvalidOperationException when
                // the left button is not down, and that exception is ignored.
                if (this.WindowMouseXY.X < 545 && this.WindowMouseXY.Y < 33)
                {
                    this.DragMove();
                }
            }
            catch (InvalidOperationException)
            { 
            }

        }

        /// <summary>
        /// 取得滑鼠位置
        /// </summary>
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            this.WindowMouseXY = Mouse.GetPosition(this);
        }


        /// <summary>
        /// 套用按鍵_滑鼠移動進入
        /// </summary>
        private void ApplyB_MouseEnter(object sender, MouseEventArgs e)
        {
            // Shows the highlighted button image while the pointer is over the Apply label;
            // ApplyB_MouseLeave puts the plain image back.
            LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png"), Color1);
        }

        /// <summary>
        /// 套用按鍵_滑鼠移動離開
        /// </summary>
        private void ApplyB_MouseLeave(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png"), Color1);
        }

        private void ApplyB_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the press handled so it stops bubbling to the parent elements.
            e.Handled = true;
        }

        /// <summary>
        /// 取消按鍵
        /// </summary>
        private void CancelB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Walks the 0x100 bytes of the current profile. Each byte that differs from
            // EEPROMAddress.ProfileData is restored and sent as a one-byte write (0xC4, 0x0F,
            // 0x00, offset, value), so bytes already pushed by Apply go back to their stored
            // values on the device. The offset sent is i within the block, not the absolute index.
            for (int i = 0; i < 0x100; i++)
            {
                if (this.BProfileData[i + (0x100 * Define.NowProfile)] != EEPROMAddress.ProfileData[i + (0x100 * Define.NowProfile)])
                {
                    this.BProfileData[i + (0x100 * Define.NowProfile)] = EEPROMAddress.ProfileData[i + (0x100 * Define.NowProfile)];
                    Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)(i), this.BProfileData[i + (0x100 * Define.NowProfile)] }, Define.MouseDevice, 9u);
                }

            }

            // Two more commands follow, each carrying one hex digit: the low nibble of byte 1,
            // taken from its two-digit hex text, and the low nibble of byte 5. Example: byte 5 of
            // 0x31 formats as "31", digit "1", so 1 is sent.
            Functions.SetFeature(new byte[] { 0x00, 0xC5, 0x00, 0x2e, Convert.ToByte(string.Format("{0:X2}", this.BProfileData[0x01 + (0x100 * Define.NowProfile)]).Substring(1, 1), 16) }, Define.MouseDevice, 9u);
            Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x01, Convert.ToByte(string.Format("{0:X2}", this.BProfileData[0x05 + (0x100 * Define.NowProfile)]).Substring(1, 1), 16) }, Define.MouseDevice, 9u);

            // Setting DialogResult closes the dialog, and false tells the caller nothing was kept.
            this.DialogResult = false;
        }

        /// <summary>
        /// OK按鍵
        /// </summary>
        private void OKB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Same per-byte pass as Cancel, but the working copy wins: each differing byte is
            // written into EEPROMAddress.ProfileData, which the rest of the program shares, and is
            // sent to the device.
            for (int i = 0; i < 0x100; i++)
            {
                if (this.BProfileData[i + (0x100 * Define.NowProfile)] != EEPROMAddress.ProfileData[i + (0x100 * Define.NowProfile)])
                {
                    EEPROMAddress.ProfileData[i + (0x100 * Define.NowProfile)] = this.BProfileData[i + (0x100 * Define.NowProfile)];
                    Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)(i), this.BProfileData[i + (0x100 * Define.NowProfile)] }, Define.MouseDevice, 9u);
                }
            }

            // The byte 1 command is sent only when byte 1 is 5 or more, while Cancel sends it
            // every time.
            if(this.BProfileData[0x01 + (0x100 * Define.NowProfile)] >= 0x05)
            { 
            Functions.SetFeature(new byte[] { 0x00, 0xC5, 0x00, 0x2e, Convert.ToByte(string.Format("{0:X2}", this.BProfileData[0x01 + (0x100 * Define.NowProfile)]).Substring(1, 1), 16) }, Define.MouseDevice, 9u);
            }
            
            Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x01, Convert.ToByte(string.Format("{0:X2}", this.BProfileData[0x05 + (0x100 * Define.NowProfile)]).Substring(1, 1), 16) }, Define.MouseDevice, 9u);

            // Closes the dialog with true, after the stored image already holds the edits.
            this.DialogResult = true;
        }

        /// <summary>
        /// 套用按鍵
        /// </summary>
        private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Compares against BProfileRawData, not EEPROMAddress.ProfileData, so the device
            // receives only the changes since the last Apply and the stored image stays as it was;
            // Cancel can then still restore the stored values.
            for (int i = 0; i < 0x100; i++)
            {
                if (this.BProfileData[i + (0x100 * Define.NowProfile)] != this.BProfileRawData[i + (0x100 * Define.NowProfile)])
                {
                    this.BProfileRawData[i + (0x100 * Define.NowProfile)] = this.BProfileData[i + (0x100 * Define.NowProfile)];
                    Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)(i), this.BProfileData[i + (0x100 * Define.NowProfile)] }, Define.MouseDevice, 9u);
                }
            }

            if (this.BProfileData[0x01 + (0x100 * Define.NowProfile)] >= 0x05)
            {
                Functions.SetFeature(new byte[] { 0x00, 0xC5, 0x00, 0x2e, Convert.ToByte(string.Format("{0:X2}", this.BProfileData[0x01 + (0x100 * Define.NowProfile)]).Substring(1, 1), 16) }, Define.MouseDevice, 9u);
            }
            Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x01, Convert.ToByte(string.Format("{0:X2}", this.BProfileData[0x05 + (0x100 * Define.NowProfile)]).Substring(1, 1), 16) }, Define.MouseDevice, 9u);

            // Stays disabled until another edit enables it again.
            this.ApplyB.IsEnabled = false;

        }

        /// <summary>
        /// 檔位切選
        /// </summary>
        private void DLEVELS_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Byte 5 is padded to eight bits and split into bit 7 (ADBManSetT), bits 3 and 2
            // (ADBProfile) and bits 1 and 0 (ADBManSetC, the active level index); bits 6 to 4 are
            // rebuilt from the selected count.
            string Value = Convert.ToString(this.BProfileData[0x100 * Define.NowProfile + 5], 2);
            if (Value.Length < 8)
            {
                int flag = 0;
                while (Value.Length < 8)
                {
                    Value = "0" + Value;

                    flag++;
                }
            }

            string ADBManSetT = Value.Substring(0, 1);
            string ADBManSetC = Value.Substring(6, 2);
            string ADBProfile = Value.Substring(4, 2);

            // If the active index lies beyond the new count it is clamped to the last allowed
            // level, and that level's grid is raised. Example: byte 0x33 is "00110011"; with index
            // 1 selected, ADBManSetC "11" is 3, above 1, so it becomes "01" and D2 goes on top;
            // the new byte is "0" + "010" + "00" + "01" = 0x21, with D1 and D2 visible.
            switch (this.DLEVELS.SelectedIndex)
            {
                case 0:
                    if (Convert.ToInt16(ADBManSetC, 2) > 0)
                    {
                        Panel.SetZIndex(this.D1, 1);
                        Panel.SetZIndex(this.D2, 0);
                        Panel.SetZIndex(this.D3, 0);
                        Panel.SetZIndex(this.D4, 0);
                        ADBManSetC = "00";
                    }

                    Value = ADBManSetT + "001" + ADBProfile + ADBManSetC;

                    this.BProfileData[0x100 * Define.NowProfile + 5] = Convert.ToByte(Value, 2);
                    this.D1.Visibility = Visibility.Visible;
                    this.D2.Visibility = Visibility.Hidden;
                    this.D3.Visibility = Visibility.Hidden;
                    this.D4.Visibility = Visibility.Hidden;


                    break;
                case 1:
                    if (Convert.ToInt16(ADBManSetC, 2) > 1)
                    {
                        Panel.SetZIndex(this.D1, 0);
                        Panel.SetZIndex(this.D2, 1);
                        Panel.SetZIndex(this.D3, 0);
                        Panel.SetZIndex(this.D4, 0);
                        ADBManSetC = "01";
                    }

                    Value = ADBManSetT + "010" + ADBProfile + ADBManSetC;

                    this.BProfileData[0x100 * Define.NowProfile + 5] = Convert.ToByte(Value, 2);
                    this.D1.Visibility = Visibility.Visible;
                    this.D2.Visibility = Visibility.Visible;
                    this.D3.Visibility = Visibility.Hidden;
                    this.D4.Visibility = Visibility.Hidden;

                    break;
                case 2:
                    if (Convert.ToInt16(ADBManSetC, 2) > 2)
                    {
                        Panel.SetZIndex(this.D1, 0);
                        Panel.SetZIndex(this.D2, 0);
                        Panel.SetZIndex(this.D3, 1);
                        Panel.SetZIndex(this.D4, 0);
                        ADBManSetC = "10";
                    }

                    Value = ADBManSetT + "011" + ADBProfile + ADBManSetC;

                    this.BProfileData[0x100 * Define.NowProfile + 5] = Convert.ToByte(Value, 2);
                    this.D1.Visibility = Visibility.Visible;
                    this.D2.Visibility = Visibility.Visible;
                    this.D3.Visibility = Visibility.Visible;
                    this.D4.Visibility = Visibility.Hidden;

                    break;
                case 3:
                    if (Convert.ToInt16(ADBManSetC, 2) > 3)
                    {
                        Panel.SetZIndex(this.D1, 0);
                        Panel.SetZIndex(this.D2, 0);
                        Panel.SetZIndex(this.D3, 0);
                        Panel.SetZIndex(this.D4, 1);
                        ADBManSetC = "11";
                    }

                    Value = ADBManSetT + "100" + ADBProfile + ADBManSetC;

                    this.BProfileData[0x100 * Define.NowProfile + 5] = Convert.ToByte(Value, 2);
                    this.D1.Visibility = Visibility.Visible;
                    this.D2.Visibility = Visibility.Visible;
                    this.D3.Visibility = Visibility.Visible;
                    this.D4.Visibility = Visibility.Visible;

                    break;
            }

            // The active index, clamped or not, refreshes the boxes and sliders for that level.
            this.UpdateDPIUIValue(Convert.ToByte(ADBManSetC, 2));

            this.ApplyB.IsEnabled = true;
        }


        /// <summary>
        /// 檔位類式MOUSE_DOWN
        /// </summary>
        private void D1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the press handled so it stops bubbling to the parent elements.
            e.Handled = true;
        }

        /// <summary>
        /// 檔位類式MOUSE_Up
        /// </summary>
        private void D1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Shared by the four level grids and called directly by the TnX preview handlers, it
            // picks the level from the sender's Name. windowisactive is cleared so that the LinkB2
            // toggles below only change visibility, and it is set again before a slider value is
            // assigned.
            this.windowisactive = false;

            string tmp = ((ImageBrush)this.LinkB2.Background).ImageSource.ToString();

            string Value = Convert.ToString(this.BProfileData[0x100 * Define.NowProfile + 5], 2);
            if (Value.Length < 8)
            {
                int flag = 0;
                while (Value.Length < 8)
                {
                    Value = "0" + Value;

                    flag++;
                }
            }

            // The clicked level's index replaces bits 1 and 0 of byte 5 and the upper six bits are
            // kept. Example: byte 0x23, "00100011", with D2 clicked gives "001000" + "01", which
            // is 0x21. Raising the grid to z-index 1 is what SenSlider_ValueChanged, the LinkB2
            // handlers and the preview handlers read as the active level.
            if (((Grid)sender).Name == "D1")
            {
                this.BProfileData[0x100 * Define.NowProfile + 5] = Convert.ToByte(Value.Substring(0, 6) + "00", 2);
                Panel.SetZIndex(this.D1, 1);
                Panel.SetZIndex(this.D2, 0);
                Panel.SetZIndex(this.D3, 0);
                Panel.SetZIndex(this.D4, 0);

                // As in UpdateDPIUIValue, equal Y and X bytes push LinkB2 from true to false for
                // the single slider, and unequal ones from false to true for the X and Y sliders;
                // here the single slider takes the Y byte, which holds the same value.
                if (this.BProfileData[0x06 + (0x100 * Define.NowProfile)] == this.BProfileData[0x07 + (0x100 * Define.NowProfile)])
                {
                    this.LinkB2.IsChecked = true;

                    this.LinkB2.IsChecked = false;

                    this.windowisactive = true;

                    this.SenSlider.Value = this.BProfileData[0x06 + (0x100 * Define.NowProfile)];
                }
                else
                {
                    this.SenSliderGrid.Visibility = Visibility.Visible;
                    this.SenSlider.Visibility = Visibility.Hidden;
                    this.XY.Visibility = Visibility.Hidden;
                    this.LinkB2.IsChecked = false;
                    this.LinkB2.IsChecked = true;

                    this.windowisactive = true;

                    this.SenSliderY.Value = this.BProfileData[0x06 + (0x100 * Define.NowProfile)];
                    this.SenSliderX.Value = this.BProfileData[0x07 + (0x100 * Define.NowProfile)];
                }
            }
            else if (((Grid)sender).Name == "D2")
            {
                this.BProfileData[0x100 * Define.NowProfile + 5] = Convert.ToByte(Value.Substring(0, 6) + "01", 2);
                Panel.SetZIndex(this.D1, 0);
                Panel.SetZIndex(this.D2, 1);
                Panel.SetZIndex(this.D3, 0);
                Panel.SetZIndex(this.D4, 0);

                if (this.BProfileData[0x08 + (0x100 * Define.NowProfile)] == this.BProfileData[0x09 + (0x100 * Define.NowProfile)])
                {
                    this.LinkB2.IsChecked = true;

                    this.LinkB2.IsChecked = false;

                    this.windowisactive = true;

                    this.SenSlider.Value = this.BProfileData[0x08 + (0x100 * Define.NowProfile)];
                }
                else
                {
                    this.SenSliderGrid.Visibility = Visibility.Visible;
                    this.SenSlider.Visibility = Visibility.Hidden;
                    this.XY.Visibility = Visibility.Hidden;
                    this.LinkB2.IsChecked = false;
                    this.LinkB2.IsChecked = true;

                    this.windowisactive = true;

                    this.SenSliderY.Value = this.BProfileData[0x08 + (0x100 * Define.NowProfile)];
                    this.SenSliderX.Value = this.BProfileData[0x09 + (0x100 * Define.NowProfile)];
                }
            }
            else if (((Grid)sender).Name == "D3")
            {
                this.BProfileData[0x100 * Define.NowProfile + 5] = Convert.ToByte(Value.Substring(0, 6) + "10", 2);
                Panel.SetZIndex(this.D1, 0);
                Panel.SetZIndex(this.D2, 0);
                Panel.SetZIndex(this.D3, 1);
                Panel.SetZIndex(this.D4, 0);

                if (this.BProfileData[0x0A + (0x100 * Define.NowProfile)] == this.BProfileData[0x0B + (0x100 * Define.NowProfile)])
                {
                    this.LinkB2.IsChecked = true;

                    this.LinkB2.IsChecked = false;

                    this.windowisactive = true;

                    this.SenSlider.Value = this.BProfileData[0x0A + (0x100 * Define.NowProfile)];
                }
                else
                {
                    this.SenSliderGrid.Visibility = Visibility.Visible;
                    this.SenSlider.Visibility = Visibility.Hidden;
                    this.XY.Visibility = Visibility.Hidden;
                    this.LinkB2.IsChecked = false;
                    this.LinkB2.IsChecked = true;

                    this.windowisactive = true;

                    this.SenSliderY.Value = this.BProfileData[0x0A + (0x100 * Define.NowProfile)];
                    this.SenSliderX.Value = this.BProfileData[0x0B + (0x100 * Define.NowProfile)];
                }


            }
            else if (((Grid)sender).Name == "D4")
            {
                this.BProfileData[0x100 * Define.NowProfile + 5] = Convert.ToByte(Value.Substring(0, 6) + "11", 2);
                Panel.SetZIndex(this.D1, 0);
                Panel.SetZIndex(this.D2, 0);
                Panel.SetZIndex(this.D3, 0);
                Panel.SetZIndex(this.D4, 1);

                if (this.BProfileData[0x0C + (0x100 * Define.NowProfile)] == this.BProfileData[0x0D + (0x100 * Define.NowProfile)])
                {
                    this.LinkB2.IsChecked = true;

                    this.LinkB2.IsChecked = false;

                    this.windowisactive = true;

                    this.SenSlider.Value = this.BProfileData[0x0C + (0x100 * Define.NowProfile)];
                }
                else
                {
                    this.SenSliderGrid.Visibility = Visibility.Visible;
                    this.SenSlider.Visibility = Visibility.Hidden;
                    this.XY.Visibility = Visibility.Hidden;
                    this.LinkB2.IsChecked = false;
                    this.LinkB2.IsChecked = true;

                    this.windowisactive = true;

                    this.SenSliderY.Value = this.BProfileData[0x0C + (0x100 * Define.NowProfile)];
                    this.SenSliderX.Value = this.BProfileData[0x0D + (0x100 * Define.NowProfile)];
                }

            }

            // Selecting a level counts as an edit even when byte 5 does not change.
            this.ApplyB.IsEnabled = true;

        }



        /// <summary>
        /// 滑桿數值改變
        /// </summary>
        private void SenSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Shared by SenSlider, SenSliderX and SenSliderY, which it tells apart by Name. It
            // does nothing while windowisactive is false, and it skips the label and byte updates
            // until the X, Y and XY labels exist.
            if (this.windowisactive)
            {
                if (X != null && Y != null && XY != null)
                {
                    ((Slider)sender).Value = Convert.ToInt32(((Slider)sender).Value);

                    // Assigning the rounded value above raises this handler again, and that second
                    // pass finds the value already whole. SenSliderX writes the odd byte of the
                    // active level: 7, 9, 11 or 13.
                    if (((Slider)sender).Name == "SenSliderX")
                    {
                        // The value label moves 2 pixels per step from a left margin of 11 and
                        // shows the value times 100. Example: 8 gives a margin of 25 and the text
                        // "800", which is also copied into the active level's X box.
                        this.X.Margin = new Thickness(11 + ((((Slider)sender).Value - 1) * 2), 4, 0, 0);
                        this.X.Content = (((Slider)sender).Value * 100).ToString();

                        if (Panel.GetZIndex(this.D1) == 1)
                        {
                            this.T1X.Text = X.Content.ToString();
                            this.BProfileData[0x100 * Define.NowProfile + 7] = (byte)((Slider)sender).Value;
                        }
                        else if (Panel.GetZIndex(this.D2) == 1)
                        {
                            this.T2X.Text = X.Content.ToString();
                            this.BProfileData[0x100 * Define.NowProfile + 9] = (byte)((Slider)sender).Value;
                        }
                        else if (Panel.GetZIndex(this.D3) == 1)
                        {
                            this.T3X.Text = X.Content.ToString();
                            this.BProfileData[0x100 * Define.NowProfile + 11] = (byte)((Slider)sender).Value;
                        }
                        else if (Panel.GetZIndex(this.D4) == 1)
                        {
                            this.T4X.Text = X.Content.ToString();
                            this.BProfileData[0x100 * Define.NowProfile + 13] = (byte)((Slider)sender).Value;
                        }

                    }
                    else if (((Slider)sender).Name == "SenSliderY")
                    {
                        // SenSliderY writes the even byte of the active level: 6, 8, 10 or 12.
                        this.Y.Margin = new Thickness(11 + ((((Slider)sender).Value - 1) * 2), 33, 0, 0);
                        this.Y.Content = (((Slider)sender).Value * 100).ToString();

                        if (Panel.GetZIndex(this.D1) == 1)
                        {
                            this.T1Y.Text = Y.Content.ToString();
                            this.BProfileData[0x100 * Define.NowProfile + 6] = (byte)((Slider)sender).Value;
                        }
                        else if (Panel.GetZIndex(this.D2) == 1)
                        {
                            this.T2Y.Text = Y.Content.ToString();
                            this.BProfileData[0x100 * Define.NowProfile + 8] = (byte)((Slider)sender).Value;
                        }
                        else if (Panel.GetZIndex(this.D3) == 1)
                        {
                            this.T3Y.Text = Y.Content.ToString();
                            this.BProfileData[0x100 * Define.NowProfile + 10] = (byte)((Slider)sender).Value;
                        }
                        else if (Panel.GetZIndex(this.D4) == 1)
                        {
                            this.T4Y.Text = Y.Content.ToString();
                            this.BProfileData[0x100 * Define.NowProfile + 12] = (byte)((Slider)sender).Value;
                        }

                    }
                    else if (((Slider)sender).Name == "SenSlider")
                    {
                        // The combined slider writes the same value into both bytes of the active
                        // level, which keeps them equal, so UpdateDPIUIValue shows the combined
                        // box the next time it runs.
                        this.XY.Margin = new Thickness(80 + ((((Slider)sender).Value - 1) * 2), 214, 0, 0);
                        this.XY.Content = (((Slider)sender).Value * 100).ToString();

                        if (Panel.GetZIndex(this.D1) == 1)
                        {
                            this.T1XY.Text = XY.Content.ToString();
                            this.BProfileData[0x100 * Define.NowProfile + 6] = (byte)((Slider)sender).Value;
                            this.BProfileData[0x100 * Define.NowProfile + 7] = (byte)((Slider)sender).Value;
                        }
                        else if (Panel.GetZIndex(this.D2) == 1)
                        {
                            this.T2XY.Text = XY.Content.ToString();
                            this.BProfileData[0x100 * Define.NowProfile + 8] = (byte)((Slider)sender).Value;
                            this.BProfileData[0x100 * Define.NowProfile + 9] = (byte)((Slider)sender).Value;
                        }
                        else if (Panel.GetZIndex(this.D3) == 1)
                        {
                            this.T3XY.Text = XY.Content.ToString();
                            this.BProfileData[0x100 * Define.NowProfile + 10] = (byte)((Slider)sender).Value;
                            this.BProfileData[0x100 * Define.NowProfile + 11] = (byte)((Slider)sender).Value;
                        }
                        else if (Panel.GetZIndex(this.D4) == 1)
                        {
                            this.T4XY.Text = XY.Content.ToString();
                            this.BProfileData[0x100 * Define.NowProfile + 12] = (byte)((Slider)sender).Value;
                            this.BProfileData[0x100 * Define.NowProfile + 13] = (byte)((Slider)sender).Value;
                        }
                    }
                }

                // Any change accepted here enables Apply, including a value equal to the one
                // stored.
                this.ApplyB.IsEnabled = true;
            }
        }

        /// <summary>
        /// RadioB選擇
        /// </summary>
        private void P125_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Liftoff滑桿值改變
        /// </summary>
        private void LiftOFFSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }

        /// <summary>
        /// 限制Key可輸入數字
        /// </summary>
        private void T1X_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the top-row and keypad digit keys pass; every other key is marked handled and
            // does not reach the box.
            if (e.Key != Key.D0 && e.Key != Key.D1 && e.Key != Key.D2 && e.Key != Key.D3 && e.Key != Key.D4
                && e.Key != Key.D5 && e.Key != Key.D6 && e.Key != Key.D7 && e.Key != Key.D8 && e.Key != Key.D9
                && e.Key != Key.NumPad0 && e.Key != Key.NumPad1 && e.Key != Key.NumPad2 && e.Key != Key.NumPad3
                && e.Key != Key.NumPad4 && e.Key != Key.NumPad5 && e.Key != Key.NumPad6 && e.Key != Key.NumPad7
                && e.Key != Key.NumPad8 && e.Key != Key.NumPad9)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// 檔位X,Y輸入框變化
        /// </summary>
        private void T1X_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The text is cut to five characters and capped at 16000. Each assignment to Text
            // raises this handler again with the new text, and the caret is put back at the end
            // afterwards because replacing the text moves it.
            if (((TextBox)sender).Text.Length > 5)
            {
                ((TextBox)sender).Text = ((TextBox)sender).Text.Remove(5);
            }

            // Empty or non-numeric text makes Convert.ToInt32 throw, and that is ignored, so the
            // text stays as typed.
            try
            {
                if (Convert.ToInt32(((TextBox)sender).Text) > 16000)
                {
                    ((TextBox)sender).Text = "16000";
                }
            }
            catch(SystemException )
            {
            }


            // Typed values reach a slider only while windowisactive is true; while
            // UpdateDPIUIValue fills the boxes, the sliders are not moved.
            if (this.windowisactive)
            {
                // Boxes whose name contains "X" drive SenSliderX and the others drive SenSliderY.
                // Integer division drops the remainder: "1650" sets the slider to 16, and the
                // slider's handler may then rewrite the box as "1600".
                if (((TextBox)sender).Name.Contains("X"))
                {
                    try
                    {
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
        /// Clicking a box of a level that is not on top first activates that level by calling
        /// D1_MouseLeftButtonUp with the level's grid as sender, and then gives focus back to the
        /// clicked box.
        /// </summary>
        private void T1X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(this.D1) == 0)
            {
                this.D1_MouseLeftButtonUp(this.D1, e);
                ((Control)sender).Focus();
            }
        }

        /// <summary>
        /// Same as T1X_PreviewMouseLeftButtonUp, for level D2.
        /// </summary>
        private void T2X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(this.D2) == 0)
            {
                this.D1_MouseLeftButtonUp(this.D2, e);

                ((Control)sender).Focus();
            }
        }

        /// <summary>
        /// Same as T1X_PreviewMouseLeftButtonUp, for level D3.
        /// </summary>
        private void T3X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(this.D3) == 0)
            {
                this.D1_MouseLeftButtonUp(this.D3, e);

                ((Control)sender).Focus();
            }
        }

        /// <summary>
        /// Same as T1X_PreviewMouseLeftButtonUp, for level D4.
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
        /// Same length, cap and parse rules as T1X_TextChanged, but the value drives the combined
        /// SenSlider. Example: "16000" sets it to 160.
        /// </summary>
        private void T1XY_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (((TextBox)sender).Text.Length > 5)
            {
                ((TextBox)sender).Text = ((TextBox)sender).Text.Remove(5);
            }

            try
            {
                if (Convert.ToInt32(((TextBox)sender).Text) > 16000)
                {
                    ((TextBox)sender).Text = "16000";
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
        /// Switches to separate X and Y editing by showing the X/Y slider panel in place of the
        /// combined slider and its label. When windowisactive is true, both sliders start from the
        /// combined value, and through SenSlider_ValueChanged that value is written into both bytes
        /// of the active level.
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
            // Only the active level's boxes change: its separate X and Y boxes are shown and
            // enabled and its combined box is hidden and disabled.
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
        /// Switches back to one combined slider for the active level.
        /// </summary>
        private void LinkB2_Unchecked(object sender, RoutedEventArgs e)
        {
            this.SenSliderGrid.Visibility = Visibility.Hidden;
            this.SenSlider.Visibility = Visibility.Visible;
            this.XY.Visibility = Visibility.Visible;

            if (this.windowisactive)
            {
                // SenSlider takes SenSliderX's value. If the two are already equal, the slider is
                // nudged one step and set back, so SenSlider_ValueChanged still runs and copies
                // the X value into the Y byte as well. At the minimum the nudge goes up, and at
                // the maximum it goes down. Example: both at 10 gives 11 then 10, so both bytes
                // end at 10.
                if (this.SenSlider.Value != this.SenSliderX.Value)
                {
                    this.SenSlider.Value = this.SenSliderX.Value;
                }
                else if (this.SenSlider.Value == this.SenSlider.Minimum)
                {
                    this.SenSlider.Value += 1;
                    this.SenSlider.Value = this.SenSliderX.Value;
                }
                else if (this.SenSlider.Value == this.SenSlider.Maximum)
                {
                    this.SenSlider.Value -= 1;
                    this.SenSlider.Value = this.SenSliderX.Value;
                }
                else
                {
                    this.SenSlider.Value += 1;
                    this.SenSlider.Value = this.SenSliderX.Value;
                }

            }

            // The active level shows its combined box, and its separate X and Y boxes are hidden
            // and disabled.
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
        /// 視窗啟動
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            // Opacity returns to 1 when the window owns no window, when its first owned window has
            // a DialogResult, or when reading that result throws; otherwise Opacity is left
            // unchanged.
            if (this.OwnedWindows.Count > 0)
            {
                try
                {
                    if ((this.OwnedWindows[0]).DialogResult != null)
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
            // Leaves the press unhandled so the box still receives it.
            e.Handled = false;
        }
    }
}
