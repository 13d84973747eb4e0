/*
 * Lets the user edit one 64-byte profile block of a mouse in a dialog. The editable settings are
 * how many DPI levels it has, which level is active, an X and Y value per level or one linked
 * value, and the choice among the P125 to P1000 buttons, plus a lift-off value that goes straight
 * to the device. The constructor copies the bytes and decodes byte 0 of the block at 64 *
 * MainPage.Define.NowProfile into the level combo, slot grids D1–D4 and rate buttons, then reads
 * the lift-off setting back through SetFeature and GetFeature. The selected slot is stored only as
 * Panel ZIndex: the grid with ZIndex 1 is where every DPI slider and text-box handler reads and
 * writes. windowisactive is cleared while code fills controls and toggles LinkB2, so those
 * handlers only change visibility or text until it is set again. OK copies the buffer into
 * EEPROM.EEPROMAddress.ProfileData and closes with true, Cancel closes with false, and Apply sends
 * a command while staying open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Media;
using System.Windows.Threading;
 
namespace PritaTix.WindowControl.THERON
{
    /// <summary>
    /// Interaction logic for LevelSetting.xaml
    /// </summary>
    public partial class LevelSetting : Window
    {
        /// <summary>
        /// Working copy of the whole buffer passed to the constructor; every handler edits this
        /// array, and only OKB_MouseLeftButtonUp copies it into EEPROM.EEPROMAddress.ProfileData.
        /// Offsets are relative to 64 * MainPage.Define.NowProfile: byte 0 packs level count, rate
        /// and active slot, bytes 1–4 hold the Y value of slots D1–D4 and bytes 5–8 the X value.
        /// For example with NowProfile 2 the block starts at 128, so slot D3's X value sits at 135.
        /// </summary>
        private byte[] BProfileData = null;
        /// <summary>
        /// Second copy of the constructor's bytes; only ApplyB_MouseLeftButtonUp updates it,
        /// bringing it in line with BProfileData from index 4 onward.
        /// </summary>
        private byte[] BProfileRawData = null;
        /// <summary>
        /// Gate for the DPI slider, text-box and link handlers: while false they only change
        /// visibility or text, so programmatic updates (toggling LinkB2, filling text boxes) do not
        /// write into BProfileData. It starts false, so those handlers fired during
        /// InitializeComponent and early in initData are ignored until UpdateDPIUIValue or
        /// Window_Loaded sets it.
        /// </summary>
        private bool windowisactive;

        #region

        /// <summary>
        /// Passes the children of MainG to MainPage.Functions.PathUIString; it must run after
        /// InitializeComponent, which is what creates MainG.
        /// </summary>
        private void PathUIString()
        {
            MainPage.Functions.PathUIString(this.MainG.Children);
        }
        

        #endregion

        /// <summary>
        /// Last mouse position relative to the window, refreshed by Window_MouseMove and read by
        /// Window_MouseLeftButtonDown to decide whether a press starts a window drag.
        /// </summary>
        Point WindowMouseXY = new Point(0, 0);
        /// <summary>
        /// White brush handed to MainPage.LabelSet.BackGround together with the Apply button images
        /// on hover enter and leave.
        /// </summary>
        System.Windows.Media.SolidColorBrush Color1 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));

        /// <summary>
        /// InitializeComponent has to come first because PathUIString and initData touch named
        /// controls. initData sets combo, radio and slider values, which raise their change
        /// handlers before the window is loaded; those handlers enable ApplyB, and Window_Loaded
        /// disables it again afterwards.
        /// </summary>
        public LevelSetting(byte[] Data)
        {
            InitializeComponent();
            PathUIString();
            initData(Data);
        }

        /// <summary>
        /// Decodes byte 0 of the current profile block into the UI. The low two bits pick which
        /// slot grid D1–D4 is raised to ZIndex 1, the high four bits pick the level count in
        /// DLEVELS, and then UpdateDPIUIValue fills text boxes and sliders for the raised slot. The
        /// raised grid is the only record of the selected slot that other handlers read, so it is
        /// set before UpdateDPIUIValue runs.
        /// </summary>
        void SwitchDPI()
        {


            // Convert.ToString(byte, 2) drops leading zeros, so the string is left-padded to eight
            // characters to make the fixed Substring positions line up with bits: index 0–3 are
            // the high nibble, 4–5 the next two bits, 6–7 the low two bits.
            string PSNStr = Convert.ToString(BProfileData[64 * MainPage.Define.NowProfile], 2);
            string PSNStrL;

            // For example 0x25 becomes "100101" and then "00100101", giving level nibble 0010,
            // rate bits 01 and slot bits 01.
            if (PSNStr.Length < 8)
            {
                int a = 0;
                while (PSNStr.Length < 8)
                {
                    PSNStr = "0" + PSNStr;
                    a++;
                }
            }

            // The low two bits are the active slot index 0–3; in the example above "01" raises D2.
            PSNStrL = PSNStr.Substring(6, 2);
            switch (Convert.ToInt32(PSNStrL, 2))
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

            // Level nibble 1–4 selects DLEVELS index 0–3; any other value leaves the current
            // selection untouched. Changing SelectedIndex raises DLEVELS_SelectionChanged, which
            // rewrites byte 0 and lowers the active slot if it lies beyond the chosen level count.
            switch (Convert.ToInt32(PSNStr.Substring(0, 4), 2))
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


            // Fills text boxes and sliders for the slot index decoded above; the combo handler may
            // already have done this once.
            UpdateDPIUIValue(Convert.ToByte(PSNStrL, 2));

        }
        //讀滑鼠回來的資料
        void initData(byte[] Data)
        {
            // Copies the incoming bytes into both BProfileData and BProfileRawData, so edits made
            // here never touch the caller's array. Data must be at least 64 * NowProfile + 9 bytes
            // long or the index reads below throw. Besides the constructor, WndProc calls this
            // with EEPROM.EEPROMAddress.ProfileData, which discards any unsaved edits.
            BProfileData = new byte[Data.Length];
            BProfileRawData = new byte[Data.Length];
            for (int a = 0; Data.Length > a; a++)
            {
                BProfileData[a] = Data[a];
                BProfileRawData[a] = Data[a];
            }

            SwitchDPI();


            // Byte 0 is read again after SwitchDPI, whose combo change may have rewritten it, and
            // padded to eight bits the same way.
            string PSNStr = Convert.ToString(BProfileData[64 * MainPage.Define.NowProfile], 2);

            if (PSNStr.Length < 8)
            {
                int a = 0;
                while (PSNStr.Length < 8)
                {
                    PSNStr = "0" + PSNStr;
                    a++;
                }
            }


            // Bits at string positions 4–5 choose the rate button: 00 gives P1000, 01 P500, 10
            // P250, 11 P125, the same codes P125_Checked writes back. Checking a button raises
            // P125_Checked, which rebuilds byte 0 with the same bits and enables ApplyB.
            switch (Convert.ToByte((PSNStr.Substring(4, 2)), 2))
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

            // Sends a request with SetFeature and reads the reply with GetFeature on the same
            // device with the same size argument 9. The value for LiftOFFSlider comes from byte 2
            // of that reply, so the two calls must stay in this order.
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, (byte)0x8E, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9);

            byte[] ReadValue = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
            // Only the low hex digit of byte 2 is kept: for 0x2A the string is "2A" and IDValue is
            // "A", which is 10.
            PSNStr = string.Format("{0:X2}", ReadValue[2]);

            string IDValue = PSNStr.Substring(1, 1);

            // A digit below 7 puts the slider at its Minimum; a digit from 7 to 15 becomes the
            // slider value directly, so 0x2A gives 10.
            if (Convert.ToInt16(IDValue, 16) < 7)
            {
                LiftOFFSlider.Value = LiftOFFSlider.Minimum;
            }
            else if (Convert.ToInt16(IDValue, 16) > 15)
            {
                LiftOFFSlider.Value = LiftOFFSlider.Maximum;
            }
            else
            {
                // Setting the value raises LiftOFFSlider_ValueChanged whenever it differs from the
                // current one, and since BProfileData is already assigned, that handler sends the
                // value back to the device.
                LiftOFFSlider.Value = (double)Convert.ToInt16(IDValue, 16);
            }

        }
        //更新DPI介面數值
        void UpdateDPIUIValue(int C)
        {
            // Rebuilds the DPI area for the current profile; C is the index 0–3 of the raised
            // slot. For each slot it compares the Y byte (offset 1–4) with the X byte (offset
            // 5–8): equal means linked, so the single XY text box is shown, otherwise the separate
            // X and Y boxes and their LT controls. It then loads the sliders for slot C.
            // windowisactive is false at the start, so filling text boxes and toggling LinkB2 do
            // not write into BProfileData.
            windowisactive = false;
            string LinkImgstr = (LinkB2.Background as System.Windows.Media.ImageBrush).ImageSource.ToString();


            //設定前三個DPI
            if (BProfileData[1 + 64 * MainPage.Define.NowProfile] == BProfileData[5 + 64 * MainPage.Define.NowProfile])
            {
                // Slot 1 is linked when bytes 1 and 5 hold the same value, so only T1XY is shown
                // and enabled.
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

            //設定後面兩個DPI
            if (BProfileData[2 + 64 * MainPage.Define.NowProfile] == BProfileData[6 + 64 * MainPage.Define.NowProfile])
            {
                // Same test for slot 2 with offsets 2 and 6.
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
            // Slot 3 uses offsets 3 and 7.
            if (BProfileData[3 + 64 * MainPage.Define.NowProfile] == BProfileData[7 + 64 * MainPage.Define.NowProfile])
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

            // Slot 4 uses offsets 4 and 8.
            if (BProfileData[4 + 64 * MainPage.Define.NowProfile] == BProfileData[8 + 64 * MainPage.Define.NowProfile])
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

            // Each stored byte goes through A95PathSliderValue, the same conversion used to set
            // slider positions below, and then PathDPIValue for display, so a text box shows what
            // its slider would show for that byte. X boxes read offsets 5–8, Y boxes 1–4, and the
            // XY box reuses the X byte.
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

            // Only the raised slot's sliders are loaded; C comes from two bits, so it is always
            // 0–3.
            switch (C)
            {
                case 0:
                    if (BProfileData[1 + 64 * MainPage.Define.NowProfile] == BProfileData[5 + 64 * MainPage.Define.NowProfile])
                    {
                        // Setting true then false makes LinkB2_Unchecked run even when the box was
                        // already unchecked, because WPF raises Unchecked only on a change. With
                        // windowisactive still false, that handler only switches to the combined
                        // slider and the XY box for the raised slot.
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;
                        windowisactive = true;
                        // With windowisactive now true, a change of SenSlider.Value raises
                        // SenSlider_ValueChanged, which writes the converted value into bytes 1
                        // and 5 of the raised slot.
                        SenSlider.Value = (double)MainPage.Functions.A95PathSliderValue(BProfileData[1 + 64 * MainPage.Define.NowProfile]);
                    }
                    else
                    {
                        // Unlinked slot: the false-then-true toggle makes LinkB2_Checked run,
                        // which shows the separate X and Y text boxes; the visibility lines here
                        // switch the sliders the same way.
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;
                        windowisactive = true;

                        // The X slider takes the X byte (offset 5) and the Y slider the Y byte
                        // (offset 1); each assignment that changes a slider writes back through
                        // SenSlider_ValueChanged.
                        SenSliderX.Value = (double)MainPage.Functions.A95PathSliderValue(BProfileData[5 + 64 * MainPage.Define.NowProfile]);
                        
                        SenSliderY.Value = (double)MainPage.Functions.A95PathSliderValue(BProfileData[1 + 64 * MainPage.Define.NowProfile]);
                    }
                    break;
                case 1:
                    if (BProfileData[2 + 64 * MainPage.Define.NowProfile] == BProfileData[6 + 64 * MainPage.Define.NowProfile])
                    {
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;
                        windowisactive = true;
                        SenSlider.Value = (double)MainPage.Functions.A95PathSliderValue(BProfileData[2 + 64 * MainPage.Define.NowProfile]);
                    }
                    else
                    {
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;
                        windowisactive = true;
                        SenSliderX.Value = (double)MainPage.Functions.A95PathSliderValue(BProfileData[6 + 64 * MainPage.Define.NowProfile]);
                        
                        SenSliderY.Value = (double)MainPage.Functions.A95PathSliderValue(BProfileData[2 + 64 * MainPage.Define.NowProfile]);
                    }
                    break;
                case 2:
                    if (BProfileData[3 + 64 * MainPage.Define.NowProfile] == BProfileData[7 + 64 * MainPage.Define.NowProfile])
                    {
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;
                        windowisactive = true;
                        SenSlider.Value = (double)MainPage.Functions.A95PathSliderValue(BProfileData[3 + 64 * MainPage.Define.NowProfile]);
                    }
                    else
                    {
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;
                        windowisactive = true;
                        SenSliderX.Value = (double)MainPage.Functions.A95PathSliderValue(BProfileData[7 + 64 * MainPage.Define.NowProfile]);
                        
                        SenSliderY.Value = (double)MainPage.Functions.A95PathSliderValue(BProfileData[3 + 64 * MainPage.Define.NowProfile]);
                    }
                    break;
                case 3:
                    if (BProfileData[4 + 64 * MainPage.Define.NowProfile] == BProfileData[8 + 64 * MainPage.Define.NowProfile])
                    {
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;
                        windowisactive = true;
                        SenSlider.Value = (double)MainPage.Functions.A95PathSliderValue(BProfileData[4 + 64 * MainPage.Define.NowProfile]);
                    }
                    else
                    {
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;
                        windowisactive = true;
                        SenSliderX.Value = (double)MainPage.Functions.A95PathSliderValue(BProfileData[8 + 64 * MainPage.Define.NowProfile]);
                        SenSliderY.Value = (double)MainPage.Functions.A95PathSliderValue(BProfileData[4 + 64 * MainPage.Define.NowProfile]);
                    }
                    break;
            }


        }
        //切換滑鼠回來的資料
        void LoadProfileData(byte P)
        {
            // Fills the shared EEPROM.EEPROMAddress.ProfileData for profile P (0–4) from a
            // per-profile cache. On the first request for a profile it reads the device with
            // HIDSetFeature, first the request ending in 0x02 into ProfileName, then the one
            // ending in 0x00 into ProfileData, and keeps a copy in Profile1Data to Profile5Data.
            // Later requests copy the cache element by element into the existing ProfileData
            // array, which must already exist and be at least as long. Other values of P do
            // nothing.
            switch (P)
            {
                //第一組
                case 0:
                    // A null cache entry means this profile has not been read yet; once it is
                    // filled, this method never reads the device for that profile again.
                    if (EEPROM.EEPROMAddress.Profile1Data == null)
                    {
                        //先執行讀取Profile1的Gaming名稱
                        EEPROM.EEPROMAddress.ProfileName = MainPage.Functions.HIDSetFeature(new byte[] { 0x00, 0xc4, 0x0C, (byte)P, 0x02 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 78, 5, 0x00, 78, 150);
                        EEPROM.EEPROMAddress.ProfileData = MainPage.Functions.HIDSetFeature(new byte[] { 0x00, 0xc4, 0x0C, (byte)P, 0x00 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 78, 5, 0x00, 78, 150);
                        // The cache is a separate array, so later edits to ProfileData do not
                        // change it.
                        EEPROM.EEPROMAddress.Profile1Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int a = 0; EEPROM.EEPROMAddress.Profile1Data.Length > a; a++)
                        {
                            EEPROM.EEPROMAddress.Profile1Data[a] = EEPROM.EEPROMAddress.ProfileData[a];
                        }
                    }
                    else
                    {
                        // Restores from the cache into ProfileData in place, so holders of that
                        // array see the cached values.
                        for (int a = 0; EEPROM.EEPROMAddress.Profile1Data.Length > a; a++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[a] = EEPROM.EEPROMAddress.Profile1Data[a];
                        }
                    }
                    break;
                //第二組
                case 1:
                    if (EEPROM.EEPROMAddress.Profile2Data == null)
                    {
                        //先執行讀取Profile2的Gaming名稱
                        EEPROM.EEPROMAddress.ProfileName = MainPage.Functions.HIDSetFeature(new byte[] { 0x00, 0xc4, 0x0C, (byte)P, 0x02 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 78, 5, 0x00, 78, 150);
                        EEPROM.EEPROMAddress.ProfileData = MainPage.Functions.HIDSetFeature(new byte[] { 0x00, 0xc4, 0x0C, (byte)P, 0x00 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 78, 5, 0x00, 78, 150);
                        EEPROM.EEPROMAddress.Profile2Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int a = 0; EEPROM.EEPROMAddress.Profile2Data.Length > a; a++)
                        {
                            EEPROM.EEPROMAddress.Profile2Data[a] = EEPROM.EEPROMAddress.ProfileData[a];
                        }
                    }
                    else
                    {
                        for (int a = 0; EEPROM.EEPROMAddress.Profile2Data.Length > a; a++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[a] = EEPROM.EEPROMAddress.Profile2Data[a];
                        }
                    }
                    break;
                //第三組
                case 2:
                    if (EEPROM.EEPROMAddress.Profile3Data == null)
                    {
                        //先執行讀取Profile3的Gaming名稱
                        EEPROM.EEPROMAddress.ProfileName = MainPage.Functions.HIDSetFeature(new byte[] { 0x00, 0xc4, 0x0C, (byte)P, 0x02 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 78, 5, 0x00, 78, 150); ;
                        EEPROM.EEPROMAddress.ProfileData = MainPage.Functions.HIDSetFeature(new byte[] { 0x00, 0xc4, 0x0C, (byte)P, 0x00 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 78, 5, 0x00, 78, 150);
                        EEPROM.EEPROMAddress.Profile3Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int a = 0; EEPROM.EEPROMAddress.Profile3Data.Length > a; a++)
                        {
                            EEPROM.EEPROMAddress.Profile3Data[a] = EEPROM.EEPROMAddress.ProfileData[a];
                        }
                    }
                    else
                    {
                        for (int a = 0; EEPROM.EEPROMAddress.Profile3Data.Length > a; a++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[a] = EEPROM.EEPROMAddress.Profile3Data[a];
                        }
                    }
                    break;
                //第四組
                case 3:
                    if (EEPROM.EEPROMAddress.Profile4Data == null)
                    {
                        //先執行讀取Profile4的Gaming名稱
                        EEPROM.EEPROMAddress.ProfileName = MainPage.Functions.HIDSetFeature(new byte[] { 0x00, 0xc4, 0x0C, (byte)P, 0x02 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 78, 5, 0x00, 78, 150); ;
                        EEPROM.EEPROMAddress.ProfileData = MainPage.Functions.HIDSetFeature(new byte[] { 0x00, 0xc4, 0x0C, (byte)P, 0x00 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 78, 5, 0x00, 78, 150);
                        EEPROM.EEPROMAddress.Profile4Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int a = 0; EEPROM.EEPROMAddress.Profile4Data.Length > a; a++)
                        {
                            EEPROM.EEPROMAddress.Profile4Data[a] = EEPROM.EEPROMAddress.ProfileData[a];
                        }
                    }
                    else
                    {
                        for (int a = 0; EEPROM.EEPROMAddress.Profile4Data.Length > a; a++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[a] = EEPROM.EEPROMAddress.Profile4Data[a];
                        }
                    }

                    break;
                //第五組
                case 4:
                    if (EEPROM.EEPROMAddress.Profile5Data == null)
                    {
                        //先執行讀取Profile5的Gaming名稱
                        EEPROM.EEPROMAddress.ProfileName = MainPage.Functions.HIDSetFeature(new byte[] { 0x00, 0xc4, 0x0C, (byte)P, 0x02 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 78, 5, 0x00, 78, 150); ;
                        EEPROM.EEPROMAddress.ProfileData = MainPage.Functions.HIDSetFeature(new byte[] { 0x00, 0xc4, 0x0C, (byte)P, 0x00 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 78, 5, 0x00, 78, 150);
                        EEPROM.EEPROMAddress.Profile5Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int a = 0; EEPROM.EEPROMAddress.Profile5Data.Length > a; a++)
                        {
                            EEPROM.EEPROMAddress.Profile5Data[a] = EEPROM.EEPROMAddress.ProfileData[a];
                        }
                    }
                    else
                    {
                        for (int a = 0; EEPROM.EEPROMAddress.Profile5Data.Length > a; a++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[a] = EEPROM.EEPROMAddress.Profile5Data[a];
                        }
                    }
                    break;
            }
        }
        //監聽切換到該視窗的訊號
        IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {

            // Hooked onto the window's message loop in Window_Loaded. Message 0xFF with wParam
            // 0x1a4 or 0x2a4 reloads the whole dialog from EEPROM.EEPROMAddress.ProfileData
            // through initData, replacing unsaved edits in BProfileData and BProfileRawData; other
            // messages pass through untouched.
            switch (Msg)
            {
                case 0xFF:
                    {
                        string a = string.Format("{0:X8}", (int)lParam);
                        int b = (int)wParam;
                        switch (b)
                        {
                            case 0x1a4:
                            case 0x2a4:
                                // initData copies the shared array, so further edits in this
                                // window stay in BProfileData until OK.
                                initData(EEPROM.EEPROMAddress.ProfileData);
                                break;
                        }
                    } break;
            }

            // Returns zero without setting handled, so the message still reaches the normal window
            // procedure and other hooks.
            return IntPtr.Zero;
        }

        #region
        //視窗生成
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The window handle exists only once the window has a source, so the hook is added
            // here rather than in the constructor.
            System.Windows.Interop.HwndSource Source = System.Windows.Interop.HwndSource.FromHwnd(new System.Windows.Interop.WindowInteropHelper(this).Handle);
            Source.AddHook(new System.Windows.Interop.HwndSourceHook(WndProc));

            // Turns on the DPI handlers and disables ApplyB, undoing the enable that the
            // constructor's control updates caused; Apply becomes available again on the first
            // user change.
            windowisactive = true;
            ApplyB.IsEnabled = false;
 
        }
        //滑鼠按著移動
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException when the left button is no longer pressed;
            // that exception is ignored.
            try
            {
                // Only a press inside the top strip, x below 545 and y below 33 as last recorded
                // by Window_MouseMove, moves the window.
                if ((WindowMouseXY.X < 545) && (WindowMouseXY.Y < 33))
                {
                    this.DragMove();
                }
            }
            catch (System.InvalidOperationException)
            {
                //不需任何動作
            }
            

            
        }
        //滑鼠移動
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            WindowMouseXY = Mouse.GetPosition(this);
        }

        //套用按鈕滑鼠移過效果
        private void ApplyB_MouseEnter(object sender, MouseEventArgs e)
        {
            // Swaps the Apply label's background to the ON image while the pointer is over it;
            // sender must be a Label or the cast throws.
            MainPage.LabelSet.BackGround((Label)sender,
                new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), Color1);

        }
        //套用按鈕滑鼠移出效果
        private void ApplyB_MouseLeave(object sender, MouseEventArgs e)
        {
            // Puts the OFF image back when the pointer leaves.
            MainPage.LabelSet.BackGround((Label)sender,
                new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), Color1);

        }
        //必須加入Label的MouseBottonDown事件
        private void ApplyB_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the press handled so it stops bubbling at the label and does not reach the
            // window's own mouse-down handling.
            e.Handled = true;
        }

        //取消按鈕按下，表示關閉本視窗
        private void CancelB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Reverts BProfileData to EEPROM.EEPROMAddress.ProfileData from index 4 to the end;
            // indices 0–3 are left as they are. The loop runs to BProfileData.Length, so
            // ProfileData must be at least as long.
            for (int a = 4; BProfileData.Length > a; a++)
            {
                if (BProfileData[a] != EEPROM.EEPROMAddress.ProfileData[a])
                {
                    BProfileData[a] = EEPROM.EEPROMAddress.ProfileData[a];
                }
            }
            // Setting DialogResult closes the window and makes ShowDialog return false; it throws
            // if the window was not opened with ShowDialog.
            this.DialogResult = false;
        }
        //確定按鈕按下，儲存設定並關閉本視窗
        private void OKB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Copies every changed byte into EEPROM.EEPROMAddress.ProfileData in place, so anyone
            // holding that array sees the new values; ProfileData must be at least as long as
            // BProfileData.
            for (int a = 0; BProfileData.Length > a; a++)
            {
                if (BProfileData[a] != EEPROM.EEPROMAddress.ProfileData[a])
                {
                    EEPROM.EEPROMAddress.ProfileData[a] = BProfileData[a];
                }

            }

            // After the buffer is stored, a four-byte command is sent with SetFeature before the
            // dialog closes with true; the profile bytes are not part of this command.
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9);
            this.DialogResult = true;

        }
        //套用按鈕按下
        private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Brings BProfileRawData in line with BProfileData from index 4 onward and sends a
            // command that differs from OK's only in its third byte; the window stays open and
            // EEPROM.EEPROMAddress.ProfileData is not touched.
            for (int a = 4; BProfileData.Length > a; a++)
            {
                if (BProfileData[a] != BProfileRawData[a])
                {
                    BProfileRawData[a] = BProfileData[a];
                }

            }
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 0x01, 0x00 }, MainPage.Define.MouseDevice, 9);
        }
        #endregion

        //使用者切換DPI等級
        private void DLEVELS_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // Applies a new level count chosen in DLEVELS, where index n means n + 1 levels. It
            // keeps the rate bits, lowers the active slot to n if it was higher and raises that
            // grid, writes the new level nibble, and shows only grids D1 through D(n+1). For
            // example byte 0x47 ("01000111": 4 levels, rate 01, slot 3) with index 1 chosen
            // becomes "0010" + "01" + "01", which is 0x25, and D2 is raised.
            string PSNStr = Convert.ToString(BProfileData[64 * MainPage.Define.NowProfile], 2);
            string PSNStrL;
            string PSNStrR;


            if (PSNStr.Length < 8)
            {
                int a = 0;
                while (PSNStr.Length < 8)
                {
                    PSNStr = "0" + PSNStr;
                    a++;
                }
            }

            // PSNStrL keeps the slot bits and PSNStrR the rate bits; only the level nibble is
            // replaced below.
            PSNStrL = PSNStr.Substring(6, 2);
            PSNStrR = PSNStr.Substring(4, 2);

            switch (DLEVELS.SelectedIndex)
            {
                case 0:
                    // When the active slot is still within the new count, its bits and ZIndex are
                    // left alone; otherwise it is lowered to the highest visible slot.
                    if (Convert.ToInt16(PSNStrL, 2) > 0)
                    {
                        Panel.SetZIndex(D1, 1);
                        Panel.SetZIndex(D2, 0);
                        Panel.SetZIndex(D3, 0);
                        Panel.SetZIndex(D4, 0);
                        PSNStrL = "00";
                    }
                    // High nibble 0001 means one level, so slot bits end as 00 whether or not they
                    // were lowered above.
                    PSNStr = "0001" + PSNStrR + PSNStrL;
                    BProfileData[64 * MainPage.Define.NowProfile] = Convert.ToByte(PSNStr, 2);
                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Hidden;
                    D3.Visibility = Visibility.Hidden;
                    D4.Visibility = Visibility.Hidden;
                    break;
                case 1:
                    if (Convert.ToInt16(PSNStrL, 2) > 1)
                    {
                        Panel.SetZIndex(D1, 0);
                        Panel.SetZIndex(D2, 1);
                        Panel.SetZIndex(D3, 0);
                        Panel.SetZIndex(D4, 0);
                        PSNStrL = "01";
                    }
                    PSNStr = "0010" + PSNStrR + PSNStrL;
                    BProfileData[64 * MainPage.Define.NowProfile] = Convert.ToByte(PSNStr, 2);

                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Visible;
                    D3.Visibility = Visibility.Hidden;
                    D4.Visibility = Visibility.Hidden;
                    break;
                case 2:
                    if (Convert.ToInt16(PSNStrL, 2) > 2)
                    {
                        Panel.SetZIndex(D1, 0);
                        Panel.SetZIndex(D2, 0);
                        Panel.SetZIndex(D3, 1);
                        Panel.SetZIndex(D4, 0);
                        PSNStrL = "10";
                    }
                    PSNStr = "0011" + PSNStrR + PSNStrL;
                    BProfileData[64 * MainPage.Define.NowProfile] = Convert.ToByte(PSNStr, 2);

                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Visible;
                    D3.Visibility = Visibility.Visible;
                    D4.Visibility = Visibility.Hidden;

                    break;
                case 3:
                    if (Convert.ToInt16(PSNStrL, 2) > 3)
                    {
                        Panel.SetZIndex(D1, 0);
                        Panel.SetZIndex(D2, 0);
                        Panel.SetZIndex(D3, 0);
                        Panel.SetZIndex(D4, 1);
                        PSNStrL = "11";
                    }
                    PSNStr = "0100" + PSNStrR + PSNStrL;
                    BProfileData[64 * MainPage.Define.NowProfile] = Convert.ToByte(PSNStr, 2);

                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Visible;
                    D3.Visibility = Visibility.Visible;
                    D4.Visibility = Visibility.Visible;

                    break;
            }

            // Refreshes the DPI area for the possibly lowered slot, which also re-runs the LinkB2
            // toggles.
            UpdateDPIUIValue(Convert.ToByte(PSNStrL, 2));


            ApplyB.IsEnabled = true;


        }
        //4個DPI區塊被選到時必須加入的事件預防捕捉時使其失效
        private void D1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marks a press on a slot grid handled so it does not bubble on to the window; the
            // slot is selected on button up.
            e.Handled = true;
        }
        //按著選擇的DPI區塊
        private void D1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Shared handler for all four slot grids, told apart by the sender's Name, so sender
            // must be a Grid named D1–D4; the text-box preview handlers pass the grid directly. It
            // writes the slot index into the low two bits of byte 0, raises that grid, and loads
            // the sliders for that slot the same way UpdateDPIUIValue does.
            windowisactive = false;
            string LinkImgstr = (LinkB2.Background as System.Windows.Media.ImageBrush).ImageSource.ToString();
            string PSNStr = Convert.ToString(BProfileData[64 * MainPage.Define.NowProfile], 2);

            if (PSNStr.Length < 8)
            {
                int a = 0;
                while (PSNStr.Length < 8)
                {
                    PSNStr = "0" + PSNStr;
                    a++;
                }
            }

            //Levels Link remap
            if (((Grid)sender).Name == "D1")
            {
                // Keeps the level and rate bits, the first six characters, and sets slot bits 00;
                // for example "00100101" becomes "00100100".
                BProfileData[64 * MainPage.Define.NowProfile] = Convert.ToByte((PSNStr.Substring(0, 6) + "00"), 2);
                Panel.SetZIndex(D1, 1);
                Panel.SetZIndex(D2, 0);
                Panel.SetZIndex(D3, 0);
                Panel.SetZIndex(D4, 0);

                //setSliderValue
                if (BProfileData[1 + 64 * MainPage.Define.NowProfile] == BProfileData[5 + 64 * MainPage.Define.NowProfile])
                {
                    // ZIndex is set before this toggle because LinkB2_Checked and LinkB2_Unchecked
                    // pick which slot's text boxes to show by looking for ZIndex 1. windowisactive
                    // is false here, so the toggle only changes visibility.
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = (double)MainPage.Functions.A95PathSliderValue(BProfileData[1 + 64 * MainPage.Define.NowProfile]);
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderX.Value = (double)MainPage.Functions.A95PathSliderValue(BProfileData[5 + 64 * MainPage.Define.NowProfile]);
                    SenSliderY.Value = (double)MainPage.Functions.A95PathSliderValue(BProfileData[1 + 64 * MainPage.Define.NowProfile]);
                }

            }
            else if (((Grid)sender).Name == "D2")
            {
                // Slot bits 01; the rest follows the D1 branch with offsets 2 and 6.
                BProfileData[64 * MainPage.Define.NowProfile] = Convert.ToByte((PSNStr.Substring(0, 6) + "01"), 2);
                Panel.SetZIndex(D1, 0);
                Panel.SetZIndex(D2, 1);
                Panel.SetZIndex(D3, 0);
                Panel.SetZIndex(D4, 0);

                //setSliderValue
                if (BProfileData[2 + 64 * MainPage.Define.NowProfile] == BProfileData[6 + 64 * MainPage.Define.NowProfile])
                {

                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = (double)MainPage.Functions.A95PathSliderValue(BProfileData[2 + 64 * MainPage.Define.NowProfile]);
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderX.Value = (double)MainPage.Functions.A95PathSliderValue(BProfileData[6 + 64 * MainPage.Define.NowProfile]);
                    SenSliderY.Value = (double)MainPage.Functions.A95PathSliderValue(BProfileData[2 + 64 * MainPage.Define.NowProfile]);
                }

            }
            else if (((Grid)sender).Name == "D3")
            {
                // Slot bits 10, with offsets 3 and 7.
                BProfileData[64 * MainPage.Define.NowProfile] = Convert.ToByte((PSNStr.Substring(0, 6) + "10"), 2);
                Panel.SetZIndex(D1, 0);
                Panel.SetZIndex(D2, 0);
                Panel.SetZIndex(D3, 1);
                Panel.SetZIndex(D4, 0);
                //setSliderValue
                if (BProfileData[3 + 64 * MainPage.Define.NowProfile] == BProfileData[7 + 64 * MainPage.Define.NowProfile])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = (double)MainPage.Functions.A95PathSliderValue(BProfileData[3 + 64 * MainPage.Define.NowProfile]);
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderX.Value = (double)MainPage.Functions.A95PathSliderValue(BProfileData[7 + 64 * MainPage.Define.NowProfile]);
                    SenSliderY.Value = (double)MainPage.Functions.A95PathSliderValue(BProfileData[3 + 64 * MainPage.Define.NowProfile]);
                }
            }
            else if (((Grid)sender).Name == "D4")
            {
                // Slot bits 11, with offsets 4 and 8.
                BProfileData[64 * MainPage.Define.NowProfile] = Convert.ToByte((PSNStr.Substring(0, 6) + "11"), 2);
                Panel.SetZIndex(D1, 0);
                Panel.SetZIndex(D2, 0);
                Panel.SetZIndex(D3, 0);
                Panel.SetZIndex(D4, 1);
                //setSliderValue

                if (BProfileData[4 + 64 * MainPage.Define.NowProfile] == BProfileData[8 + 64 * MainPage.Define.NowProfile])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = (double)MainPage.Functions.A95PathSliderValue(BProfileData[4 + 64 * MainPage.Define.NowProfile]);
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;

                    SenSliderX.Value = (double)MainPage.Functions.A95PathSliderValue(BProfileData[8 + 64 * MainPage.Define.NowProfile]);
                    SenSliderY.Value = (double)MainPage.Functions.A95PathSliderValue(BProfileData[4 + 64 * MainPage.Define.NowProfile]);
                }

            }
            // Any click on a grid enables Apply, even re-selecting the slot that is already
            // raised.
            ApplyB.IsEnabled = true;
        }
        //DPI感測器單獨控制
        private void SenSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

            // Shared by SenSliderX, SenSliderY and the combined SenSlider, identified by Name.
            // When windowisactive is true it rounds the value, moves and relabels the matching X,
            // Y or XY element, and stores A95PathDPIValue of the position into the raised slot: X
            // into offsets 5–8, Y into 1–4, combined into both. If no grid has ZIndex 1, nothing
            // is stored.
            if (windowisactive == true)
            {


                // Skips the update until X, Y and XY have been created.
                if ((X != null) && (Y != null) && (XY != null))
                {

                    ((Slider)sender).Value = Convert.ToInt32(((Slider)sender).Value);
                    // The value was rounded just above; assigning the rounded value re-enters this
                    // handler with the whole number before the rest of this call runs.
                    if (((Slider)sender).Name == "SenSliderX")
                    {
                        // The left margin moves 5.8 units per step from 11 at position 1; position
                        // 16 gives 11 + 15 × 5.8 = 98.
                        X.Margin = new Thickness(11 + (((Slider)sender).Value - 1) * 5.8, 4, 0, 0);
                        X.Content = MainPage.Functions.PathDPIValue(((Slider)sender).Value);
                        if (Panel.GetZIndex(D1) == 1)
                        {
                            T1X.Text = X.Content.ToString();
                            // Slot D1's X byte; with NowProfile 1 this is index 69.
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
                        // The combined marker starts at 80 instead of 11 and sits at top 214;
                        // position 16 gives 80 + 87 = 167.
                        XY.Margin = new Thickness(80 + (((Slider)sender).Value - 1) * 5.8, 214, 0, 0);
                        XY.Content = MainPage.Functions.PathDPIValue(((Slider)sender).Value);
                        if (Panel.GetZIndex(D1) == 1)
                        {
                            T1XY.Text = XY.Content.ToString();
                            // Linked mode writes the same value into the Y byte (offset 1) and the
                            // X byte (offset 5), which is what makes UpdateDPIUIValue treat the
                            // slot as linked next time.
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
                ApplyB.IsEnabled = true;
            }

        }

        //輪詢率125hz--->1000hz
        private void P125_Checked(object sender, RoutedEventArgs e)
        {

            // Shared Checked handler for P125, P250, P500 and P1000. It rewrites only string
            // positions 4–5 of byte 0, keeping level and slot bits. For example 0x25 ("00100101")
            // with P125 checked becomes "0010" + "11" + "01", which is 0x2D.
            string PSNStr = Convert.ToString(BProfileData[64 * MainPage.Define.NowProfile], 2);

            if (PSNStr.Length < 8)
            {
                int a = 0;
                while (PSNStr.Length < 8)
                {
                    PSNStr = "0" + PSNStr;
                    a++;
                }
            }

            if (((RadioButton)sender).Name == "P125")
            {
                BProfileData[64 * MainPage.Define.NowProfile] = Convert.ToByte((PSNStr.Substring(0, 4) + "11" + PSNStr.Substring(6, 2)), 2);
            }
            else if (((RadioButton)sender).Name == "P250")
            {
                BProfileData[64 * MainPage.Define.NowProfile] = Convert.ToByte((PSNStr.Substring(0, 4) + "10" + PSNStr.Substring(6, 2)), 2);
            }
            else if (((RadioButton)sender).Name == "P500")
            {
                BProfileData[64 * MainPage.Define.NowProfile] = Convert.ToByte((PSNStr.Substring(0, 4) + "01" + PSNStr.Substring(6, 2)), 2);
            }
            else if (((RadioButton)sender).Name == "P1000")
            {
                BProfileData[64 * MainPage.Define.NowProfile] = Convert.ToByte((PSNStr.Substring(0, 4) + "00" + PSNStr.Substring(6, 2)), 2);
            }

           
            ApplyB.IsEnabled = true;
        }
        //調整LiftOFF
        private void LiftOFFSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

            // Sends the lift-off value straight to the device on every change rather than through
            // BProfileData, so Cancel does not send anything to reverse it. The null check keeps
            // it silent while BProfileData is unset, such as when the slider changes during
            // InitializeComponent.
            if (BProfileData != null)
            {
                // Rounding reassigns the value and re-enters this handler once with the whole
                // number.
                LiftOFFSlider.Value = Convert.ToInt16(LiftOFFSlider.Value);
                // The command byte is "2" followed by the low hex digit of the value: 10 gives
                // "0A", then "A", then 0x2A, the same low-digit position initData takes from the
                // device reply.
                string v1 = "2" + string.Format("{0:X2}", (int)LiftOFFSlider.Value).Substring(1, 1);
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, (byte)0x8E, Convert.ToByte(v1, 16), 0x00 }, MainPage.Define.MouseDevice, 9);
            }
        }
        //手動調整DPI數值
        private void T1X_KeyDown(object sender, KeyEventArgs e)
        {
            // Lets only the top-row digit keys D0–D9 and NumPad0–NumPad9 go on unhandled; every
            // other key is marked handled here.
            if (e.Key != Key.D0 && e.Key != Key.D1 && e.Key != Key.D2 && e.Key != Key.D3 && e.Key != Key.D4 && e.Key != Key.D5 && e.Key != Key.D6 && e.Key != Key.D7 && e.Key != Key.D8 && e.Key != Key.D9 && e.Key != Key.NumPad0 && e.Key != Key.NumPad1 && e.Key != Key.NumPad2 && e.Key != Key.NumPad3 && e.Key != Key.NumPad4 && e.Key != Key.NumPad5 && e.Key != Key.NumPad6 && e.Key != Key.NumPad7 && e.Key != Key.NumPad8 && e.Key != Key.NumPad9)
            {
                e.Handled = true;
            }
        }
        //手動調整DPI數值
        private void T1X_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Shared by the per-axis DPI text boxes. It trims the text to four characters, caps
            // numbers above 5700 at "5700", and, when windowisactive is true, moves SenSliderX if
            // the sender's name contains "X" or SenSliderY otherwise. Empty or non-numeric text
            // makes Convert.ToInt32 throw, which is ignored, so the slider keeps its position.
            if (((TextBox)sender).Text.Length > 4)
            {
                ((TextBox)sender).Text = ((TextBox)sender).Text.Remove(4);
            }
            try
            {
                // Replacing Text raises TextChanged again with the capped value, so that nested
                // call finishes before this one continues.
                if (Convert.ToInt32(((TextBox)sender).Text) > 5700)
                {
                    ((TextBox)sender).Text = "5700";
                }
            }
            catch (SystemException)
            {
                //不需任何動作
            }
            if (windowisactive == true)
            {
                // The axis is chosen from the box's Name, so X boxes must contain "X" in their
                // name and Y boxes must not.
                if (((TextBox)sender).Name.Contains("X"))
                {
                    try
                    {
                        // Integer division turns the typed number into a slider position and drops
                        // the remainder: "1650" gives 16, "5700" gives 57.
                        SenSliderX.Value = (Convert.ToInt32(((TextBox)sender).Text) / 100);
                    }
                    catch (SystemException)
                    {
                        //不需任何動作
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
                        //不需任何動作
                    }
                }
            }
            ((TextBox)sender).Select(((TextBox)sender).Text.Length, 0);

        }
        //手動調整DPI數值--->處理X軸種類
        private void T1X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clicking into an X box of a slot that is not raised first selects that slot through
            // D1_MouseLeftButtonUp, passing grid D1 as sender so the shared handler knows which
            // slot, and then gives the box focus.
            if (Panel.GetZIndex(D1) == 0)
            {
                D1_MouseLeftButtonUp(D1, e);
                ((TextBox)sender).Focus();
            }
        }
        //手動調整DPI數值--->處理X軸種類
        private void T2X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(D2) == 0)
            {
                // Same for slot D2; the grid, not the text box, is passed so the Name test in
                // D1_MouseLeftButtonUp matches.
                D1_MouseLeftButtonUp(D2, e);
                ((TextBox)sender).Focus();
            }
        }
        //手動調整DPI數值--->處理X軸種類
        private void T3X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(D3) == 0)
            {
                // Same for slot D3.
                D1_MouseLeftButtonUp(D3, e);
                ((TextBox)sender).Focus();
            }
        }
        //手動調整DPI數值--->處理X軸種類
        private void T4X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(D4) == 0)
            {
                // Same for slot D4.
                D1_MouseLeftButtonUp(D4, e);
                ((TextBox)sender).Focus();
            }
        }

        //手動調整DPI數值--->Link指標
        private void T1XY_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Combined-value counterpart of T1X_TextChanged: the same four-character trim and 5700
            // cap, but it drives SenSlider, whose handler writes both axis bytes of the raised
            // slot.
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
                //不需任何動作
            }
            if (windowisactive == true)
            {
                try
                {
                    // Same integer division as the per-axis boxes: "800" gives position 8.
                    SenSlider.Value = (Convert.ToInt32(((TextBox)sender).Text) / 100);
                }
                catch (SystemException)
                {
                    //不需任何動作
                }

            }
            ((TextBox)sender).Select(((TextBox)sender).Text.Length, 0);
        }

        //滑鼠按著連接按扭
        private void LinkB2_Checked(object sender, RoutedEventArgs e)
        {
            //Link UI
            SenSliderGrid.Visibility = Visibility.Visible;
            // Checked means separate axes: the combined slider and XY element are hidden and the
            // grid holding the X and Y sliders is shown.
            SenSlider.Visibility = Visibility.Hidden;
            XY.Visibility = Visibility.Hidden;

            //重新對應
            if (windowisactive == true)
            {
                // Copies the combined value into both axis sliders so the slot starts with equal X
                // and Y; each change writes its byte through SenSlider_ValueChanged. Skipped while
                // windowisactive is false, as during UpdateDPIUIValue.
                SenSliderX.Value = SenSlider.Value;
                SenSliderY.Value = SenSlider.Value;
            }
            //移動指標到DPI區塊

            if (Panel.GetZIndex(D1) == 1)
            {
                // Only the raised slot's text boxes switch to the separate X and Y boxes; the
                // other slots keep their state.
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
            // Runs for the programmatic toggles in UpdateDPIUIValue and D1_MouseLeftButtonUp too,
            // so those paths also enable Apply.
            ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Switches the raised slot back to one combined value: shows SenSlider and the XY element
        /// and hides the X and Y slider grid. When windowisactive is true it also copies SenSliderX
        /// into SenSlider, so both bytes of the slot take the X value and the Y value is
        /// overwritten.
        /// </summary>
        private void LinkB2_Unchecked(object sender, RoutedEventArgs e)
        {
            //disLink UI
            SenSliderGrid.Visibility = Visibility.Hidden;
            SenSlider.Visibility = Visibility.Visible;
            XY.Visibility = Visibility.Visible;
            //重新對應

            if (windowisactive == true)
            {
                // Assigning a different value raises SenSlider_ValueChanged, which stores it in
                // both bytes.
                if (SenSlider.Value != SenSliderX.Value)
                {
                    SenSlider.Value = SenSliderX.Value;
                }
                else
                {
                    // When the values are already equal, assigning would raise no ValueChanged, so
                    // the slider is nudged one step inward (up unless at Maximum) and set back.
                    // This forces two handler runs that end with the X value stored in both bytes;
                    // for example 16 goes to 17 and then back to 16.
                    if (SenSlider.Value == SenSlider.Minimum)
                    {
                        SenSlider.Value += 1;
                        SenSlider.Value = SenSliderX.Value;
                    }
                    else if (SenSlider.Value == SenSlider.Maximum)
                    {
                        SenSlider.Value -= 1;
                        SenSlider.Value = SenSliderX.Value;
                    }
                    else
                    {
                        SenSlider.Value += 1;
                        SenSlider.Value = SenSliderX.Value;
                    }
                }
            }


            //移動指標到DPI區塊
            if (Panel.GetZIndex(D1) == 1)
            {
                // The raised slot shows only its XY text box from here on.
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
            // As in LinkB2_Checked, programmatic toggles also reach this line and enable Apply.
            ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Sets Handled to false on the preview press so it keeps routing to the text box.
        /// </summary>
        private void T1X_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = false;
        }
    }
}
