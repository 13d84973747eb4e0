/*
 * Runs a modal settings dialog that shows and edits one mouse profile held as a byte array.
 * initData copies the bytes into a working array (BProfileData) and a last-applied array
 * (BProfileRawData), then decodes bytes 4–16 into the controls: report-rate radio buttons, the
 * sensor on/off pair, the DPI stage count and active stage, the per-stage X/Y DPI sliders and
 * boxes, the lift-off slider, and ASlider and BSlider. Control handlers write edits back into
 * BProfileData and enable ApplyB. Apply, OK and Cancel each send changed bytes to the device
 * through MainPage.Functions.SetFeature, using offset index − 4. OK also writes the bytes into the
 * shared EEPROM.EEPROMAddress stores, while Cancel restores the device from them. The
 * windowisactive flag, and the window's IsActive, keep handlers from writing back while code fills
 * the controls.
 */
namespace PritaTix.WindowControl.VENTUSXBLUE
{
    /// <summary>
    /// Interaction logic for Performace.xaml
    /// </summary>
    public partial class Performace
    {
        //暫存值
        private byte[] BProfileData;
        /// <summary>
        /// Second copy of the profile, paired with the working copy BProfileData above. initData
        /// fills both from the same input. Apply then brings this array up to the values it has
        /// just sent, so it always holds what the dialog last pushed to the device. Cancel compares
        /// it with the stored profile to find the bytes it must restore.
        /// </summary>
        private byte[] BProfileRawData;
        //視窗狀態
        private bool windowisactive;

        //專用路徑
        private void PathUIString()
        {
            // Passes the children of MainG to the shared MainPage.Functions.PathUIString helper.
            // The constructor calls this after InitializeComponent, once the XAML elements exist.
            MainPage.Functions.PathUIString(MainG.Children);
        }

        //滑鼠絕對座標
        private System.Windows.Point WindowMouseXY = new System.Windows.Point(0, 0);
        /// <summary>
        /// White foreground brush that the ApplyB hover handlers pass to LabelSet.BackGround along
        /// with the ON and OFF images.
        /// </summary>
        private System.Windows.Media.SolidColorBrush Color1 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));

        /// <summary>
        /// Data must hold at least 17 bytes, because index 16 is the highest one read during
        /// initialization. The caller's array is never written: initData copies it into two new
        /// arrays.
        /// </summary>
        public Performace(byte[] Data)
        {
            // InitializeComponent must run first, because both PathUIString and initData reach
            // named controls that only exist after it.
            InitializeComponent();
            PathUIString();

            // Decoding the profile here can fire control handlers such as
            // DLEVELS_SelectionChanged. Window_Loaded therefore disables ApplyB again once loading
            // ends.
            initData(Data);
        }

        /// <summary>
        /// Reads byte 7 as two hex digits. The high digit is the number of DPI stages (1–4) and the
        /// low digit is the active stage (0–3). The active stage grid gets Z-index 1 and the others
        /// 0, and the rest of the class finds the current stage by testing GetZIndex(Dn) == 1.
        /// Example: 0x31 gives "31", so three stages with D2 active.
        /// </summary>
        private void SwitchDPI()
        {
            // The X2 format always yields two digits, so Substring(1, 1) is safe even for small
            // values: 0x05 becomes "05".
            string Stemp = string.Format("{0:X2}", BProfileData[7]);
            string Stemp2 = Stemp.Substring(1, 1);
            // The digit is parsed as a decimal integer. Any value other than 0–3 matches no case
            // and leaves the Z-indexes as they were.
            switch (System.Convert.ToInt32(Stemp2))
            {
                case 0: //DPI1
                    System.Windows.Controls.Panel.SetZIndex(D1, 1);
                    System.Windows.Controls.Panel.SetZIndex(D2, 0);
                    System.Windows.Controls.Panel.SetZIndex(D3, 0);
                    System.Windows.Controls.Panel.SetZIndex(D4, 0);
                    break;
                case 1: //DPI2
                    System.Windows.Controls.Panel.SetZIndex(D1, 0);
                    System.Windows.Controls.Panel.SetZIndex(D2, 1);
                    System.Windows.Controls.Panel.SetZIndex(D3, 0);
                    System.Windows.Controls.Panel.SetZIndex(D4, 0);
                    break;
                case 2://DPI3
                    System.Windows.Controls.Panel.SetZIndex(D1, 0);
                    System.Windows.Controls.Panel.SetZIndex(D2, 0);
                    System.Windows.Controls.Panel.SetZIndex(D3, 1);
                    System.Windows.Controls.Panel.SetZIndex(D4, 0);
                    break;
                case 3://DPI4
                    System.Windows.Controls.Panel.SetZIndex(D1, 0);
                    System.Windows.Controls.Panel.SetZIndex(D2, 0);
                    System.Windows.Controls.Panel.SetZIndex(D3, 0);
                    System.Windows.Controls.Panel.SetZIndex(D4, 1);
                    break;
            }

            // Maps stage count 1–4 to DLEVELS index 0–3. If the index actually changes,
            // DLEVELS_SelectionChanged runs and rewrites byte 7 from the selected count. A count
            // outside 1–4 leaves the selection untouched.
            switch (System.Convert.ToInt32(Stemp.Substring(0, 1)))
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

            // Z-indexes are already set at this point, which matters: the LinkB2 handlers that
            // UpdateDPIUIValue triggers decide which stage's boxes to show from them.
            UpdateDPIUIValue(System.Convert.ToByte(Stemp2));
        }

        /// <summary>
        /// Rebuilds both profile copies from Data and re-decodes every setting into the controls.
        /// It runs from the constructor and again from WndProc when a reload message arrives. A
        /// reload resets BProfileRawData, so edits not yet applied are dropped and the last-applied
        /// state becomes the reloaded data.
        /// </summary>
        private void initData(byte[] Data)
        {
            // Separate arrays are allocated so that edits to the working copy never reach Data or
            // the last-applied copy.
            BProfileData = new byte[Data.Length];
            BProfileRawData = new byte[Data.Length];
            for (int i = 0; i < Data.Length; i++)
            {
                BProfileData[i] = Data[i];
                BProfileRawData[i] = Data[i];
            }

            //初始化DPI
            SwitchDPI();

            //初始化回報率
            string SCombine;
            // Byte 4 as a binary string, left-padded to eight characters so that string index k is
            // bit 7 − k. Example: 0x12 gives "10010", padded to "00010010".
            SCombine = System.Convert.ToString(BProfileData[4], 2);
            if (SCombine.Length < 8)
            {
                int i = 0;
                while (SCombine.Length < 8)
                {
                    SCombine = "0" + SCombine;
                    i++;
                }
            }
            // The low four bits are a one-hot rate code: 1 selects P1000, 2 P500, 4 P250 and 8
            // P125. Example: 0x12 has low nibble "0010", which is 2, so P500. Any other pattern
            // checks no button. P125_Checked only writes back while the window IsActive.
            switch (System.Convert.ToInt16(SCombine.Substring(4, 4), 2))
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
            }

            //初始化傳感器開關
            switch (System.Convert.ToInt16(SCombine.Substring(3, 1), 2))
            {
                // Character 3 of the padded string is bit 4, the sensor switch: 0 checks SOFF and
                // 1 checks SON. For 0x12 bit 4 is 1, so SON is checked.
                case 0:
                    SOFF.IsChecked = true;
                    break;
                case 1:
                    SON.IsChecked = true;
                    break;
            }

            //初始化傳感器
            BSlider.Value = BProfileData[16];
            // BSlider has just taken byte 16 unchanged. ASlider takes only the low hex digit of
            // byte 5, parsed base 16, so A–F give 10–15. Example: 0x83 gives "83", so ASlider is
            // 3. If the parse throws, ASlider falls back to 0.
            SCombine = string.Format("{0:X2}", BProfileData[5]);
            try
            {
                ASlider.Value = System.Convert.ToInt16(SCombine.Substring(1, 1), 16);
            }
            catch (System.Exception)
            {
                ASlider.Value = 0;
            }
            //初始化LOD
            SCombine = System.Convert.ToString((System.Convert.ToInt32(string.Format("{0:X2}", BProfileData[6]), 16)), 2);
            // Byte 6 is formatted as hex and parsed back, which yields the same number, then
            // padded to eight binary digits. Characters 3–7 hold the lift-off value in its low
            // five bits. Example: 0x8A gives "10001010", low bits "01010", so 10. Values below 5
            // put the slider at its minimum.
            if (SCombine.Length < 8)
            {
                int i = 0;
                while (SCombine.Length < 8)
                {
                    SCombine = "0" + SCombine;
                    i++;
                }
            }
            if (System.Convert.ToInt16(SCombine.Substring(3, 5), 2) < 5)
            {
                LiftOFFSlider.Value = LiftOFFSlider.Minimum;
            }
            else if (System.Convert.ToInt16(SCombine.Substring(3, 5), 2) > 31)
            {
                LiftOFFSlider.Value = LiftOFFSlider.Maximum;
            }
            else
            {
                LiftOFFSlider.Value = System.Convert.ToInt16(SCombine.Substring(3, 5), 2);
            }
        }

        //dpi值
        private void UpdateDPIUIValue(int C)
        {
            // Fills the four stages' DPI boxes and the sliders for stage C. Stage n (0–3) keeps X
            // in byte 8 + 2n and Y in byte 9 + 2n, and boxes show the byte × 100, so a byte of 16
            // reads "1600". windowisactive stays false while controls are filled, so the slider
            // and text handlers do not write values back. Each branch of the final switch sets it
            // true again just before assigning the slider.
            windowisactive = false;
            string V = (LinkB2.Background as System.Windows.Media.ImageBrush).ImageSource.ToString();
            //先載入值
            T1X.Text = (BProfileData[8] * 100).ToString();
            T1Y.Text = (BProfileData[9] * 100).ToString();
            T1XY.Text = (BProfileData[8] * 100).ToString();
            // Equal X and Y bytes mean the stage is linked. The separate X and Y boxes and their
            // labels are hidden and disabled, and the single XY box is shown. Unequal bytes show
            // the pair and hide the XY box.
            if (BProfileData[8] == BProfileData[9])
            {
                T1X.Visibility = System.Windows.Visibility.Hidden;
                T1Y.Visibility = System.Windows.Visibility.Hidden;
                LT1X.Visibility = System.Windows.Visibility.Hidden;
                LT1Y.Visibility = System.Windows.Visibility.Hidden;
                T1X.IsEnabled = false;
                T1Y.IsEnabled = false;
                LT1X.IsEnabled = false;
                LT1Y.IsEnabled = false;

                T1XY.Visibility = System.Windows.Visibility.Visible;
                T1XY.IsEnabled = true;
            }
            else
            {
                T1X.Visibility = System.Windows.Visibility.Visible;
                T1Y.Visibility = System.Windows.Visibility.Visible;
                LT1X.Visibility = System.Windows.Visibility.Visible;
                LT1Y.Visibility = System.Windows.Visibility.Visible;
                T1X.IsEnabled = true;
                T1Y.IsEnabled = true;
                LT1X.IsEnabled = true;
                LT1Y.IsEnabled = true;

                T1XY.Visibility = System.Windows.Visibility.Hidden;
                T1XY.IsEnabled = false;
            }

            // Same linked/unlinked rule for stage 2, using bytes 10 and 11.
            if (BProfileData[10] == BProfileData[11])
            {
                T2X.Visibility = System.Windows.Visibility.Hidden;
                T2Y.Visibility = System.Windows.Visibility.Hidden;
                LT2X.Visibility = System.Windows.Visibility.Hidden;
                LT2Y.Visibility = System.Windows.Visibility.Hidden;
                T2X.IsEnabled = false;
                T2Y.IsEnabled = false;
                LT2X.IsEnabled = false;
                LT2Y.IsEnabled = false;

                T2XY.Visibility = System.Windows.Visibility.Visible;
                T2XY.IsEnabled = true;
            }
            else
            {
                T2X.Visibility = System.Windows.Visibility.Visible;
                T2Y.Visibility = System.Windows.Visibility.Visible;
                LT2X.Visibility = System.Windows.Visibility.Visible;
                LT2Y.Visibility = System.Windows.Visibility.Visible;
                T2X.IsEnabled = true;
                T2Y.IsEnabled = true;
                LT2X.IsEnabled = true;
                LT2Y.IsEnabled = true;

                T2XY.Visibility = System.Windows.Visibility.Hidden;
                T2XY.IsEnabled = false;
            }

            // Same rule for stage 3, using bytes 12 and 13.
            if (BProfileData[12] == BProfileData[13])
            {
                T3X.Visibility = System.Windows.Visibility.Hidden;
                T3Y.Visibility = System.Windows.Visibility.Hidden;
                LT3X.Visibility = System.Windows.Visibility.Hidden;
                LT3Y.Visibility = System.Windows.Visibility.Hidden;
                T3X.IsEnabled = false;
                T3Y.IsEnabled = false;
                LT3X.IsEnabled = false;
                LT3Y.IsEnabled = false;

                T3XY.Visibility = System.Windows.Visibility.Visible;
                T3XY.IsEnabled = true;
            }
            else
            {
                T3X.Visibility = System.Windows.Visibility.Visible;
                T3Y.Visibility = System.Windows.Visibility.Visible;
                LT3X.Visibility = System.Windows.Visibility.Visible;
                LT3Y.Visibility = System.Windows.Visibility.Visible;
                T3X.IsEnabled = true;
                T3Y.IsEnabled = true;
                LT3X.IsEnabled = true;
                LT3Y.IsEnabled = true;

                T3XY.Visibility = System.Windows.Visibility.Hidden;
                T3XY.IsEnabled = false;
            }

            // Same rule for stage 4, using bytes 14 and 15.
            if (BProfileData[14] == BProfileData[15])
            {
                T4X.Visibility = System.Windows.Visibility.Hidden;
                T4Y.Visibility = System.Windows.Visibility.Hidden;
                LT4X.Visibility = System.Windows.Visibility.Hidden;
                LT4Y.Visibility = System.Windows.Visibility.Hidden;
                T4X.IsEnabled = false;
                T4Y.IsEnabled = false;
                LT4X.IsEnabled = false;
                LT4Y.IsEnabled = false;

                T4XY.Visibility = System.Windows.Visibility.Visible;
                T4XY.IsEnabled = true;
            }
            else
            {
                T4X.Visibility = System.Windows.Visibility.Visible;
                T4Y.Visibility = System.Windows.Visibility.Visible;
                LT4X.Visibility = System.Windows.Visibility.Visible;
                LT4Y.Visibility = System.Windows.Visibility.Visible;
                T4X.IsEnabled = true;
                T4Y.IsEnabled = true;
                LT4X.IsEnabled = true;
                LT4Y.IsEnabled = true;

                T4XY.Visibility = System.Windows.Visibility.Hidden;
                T4XY.IsEnabled = false;
            }

            // Box text is refilled from the bytes for all four stages. windowisactive is still
            // false here, so any text handler that checks it does not move the sliders.
            T1X.Text = (BProfileData[8] * 100).ToString();
            T1Y.Text = (BProfileData[9] * 100).ToString();
            T1XY.Text = (BProfileData[8] * 100).ToString();

            T2X.Text = (BProfileData[10] * 100).ToString();
            T2Y.Text = (BProfileData[11] * 100).ToString();
            T2XY.Text = (BProfileData[10] * 100).ToString();

            T3X.Text = (BProfileData[12] * 100).ToString();
            T3Y.Text = (BProfileData[13] * 100).ToString();
            T3XY.Text = (BProfileData[12] * 100).ToString();

            T4X.Text = (BProfileData[14] * 100).ToString();
            T4Y.Text = (BProfileData[15] * 100).ToString();
            T4XY.Text = (BProfileData[14] * 100).ToString();

            // Sets the link button and sliders for the active stage. In the linked case, LinkB2 is
            // set true and then false, so the Unchecked handler runs even if the button was
            // already unchecked and switches to the single slider. The flag is still false during
            // that toggle, so the handler does not copy slider values. The flag is raised only
            // before the stage's byte goes to SenSlider.
            switch (C)
            {
                case 0:
                    if (BProfileData[8] == BProfileData[9])
                    {
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;
                        windowisactive = true;

                        SenSlider.Value = BProfileData[8];
                    }
                    else
                    {
                        // The unlinked case sets false then true instead, so LinkB2_Checked runs
                        // and shows the separate X and Y boxes for the active stage. SenSliderX
                        // and SenSliderY then take the two bytes.
                        SenSliderGrid.Visibility = System.Windows.Visibility.Visible;
                        SenSlider.Visibility = System.Windows.Visibility.Hidden;
                        XY.Visibility = System.Windows.Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;
                        windowisactive = true;
                        SenSliderX.Value = BProfileData[8];
                        SenSliderY.Value = BProfileData[9];
                    }
                    break;
                case 1:
                    if (BProfileData[10] == BProfileData[11])
                    {
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;
                        windowisactive = true;

                        SenSlider.Value = BProfileData[10];
                    }
                    else
                    {
                        SenSliderGrid.Visibility = System.Windows.Visibility.Visible;
                        SenSlider.Visibility = System.Windows.Visibility.Hidden;
                        XY.Visibility = System.Windows.Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;

                        windowisactive = true;
                        SenSliderX.Value = BProfileData[10];
                        SenSliderY.Value = BProfileData[11];
                    }
                    break;
                case 2:
                    if (BProfileData[12] == BProfileData[13])
                    {
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;
                        windowisactive = true;

                        SenSlider.Value = BProfileData[12];
                    }
                    else
                    {
                        SenSliderGrid.Visibility = System.Windows.Visibility.Visible;
                        SenSlider.Visibility = System.Windows.Visibility.Hidden;
                        XY.Visibility = System.Windows.Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;

                        windowisactive = true;
                        SenSliderX.Value = BProfileData[12];
                        SenSliderY.Value = BProfileData[13];
                    }
                    break;
                case 3:
                    if (BProfileData[14] == BProfileData[15])
                    {
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;
                        windowisactive = true;

                        SenSlider.Value = BProfileData[14];
                    }
                    else
                    {
                        SenSliderGrid.Visibility = System.Windows.Visibility.Visible;
                        SenSlider.Visibility = System.Windows.Visibility.Hidden;
                        XY.Visibility = System.Windows.Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;

                        windowisactive = true;
                        SenSliderX.Value = BProfileData[14];
                        SenSliderY.Value = BProfileData[15];
                    }
                    break;
            }
        }

        /// <summary>
        /// Makes EEPROM.EEPROMAddress.ProfileData hold profile P (0–4), using the per-profile
        /// caches Profile1Data–Profile5Data. When a cache is null, it requests the name and the
        /// data from the device with two HIDSetFeature calls that differ only in their last byte
        /// (0x02 for the name, 0x00 for the data), then stores a copy of the data in the cache.
        /// When the cache exists, it copies the cache into ProfileData instead. An out-of-range P
        /// does nothing.
        /// </summary>
        private void LoadProfileData(byte P)
        {
            switch (P)
            {
                case 0:
                    // Profile 0 uses Profile1Data. A null cache means this profile has not yet
                    // been read from the device.
                    if (EEPROM.EEPROMAddress.Profile1Data == null)
                    {
                        EEPROM.EEPROMAddress.ProfileName = MainPage.Functions.HIDSetFeature(new byte[5] { 0x00, 0xC4, 0x0C, P, 0x02 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 0x4E, 0x05, 0x00, 0x4E, 150);
                        // P goes in the fourth byte of the request. The same request shape, with a
                        // different P, serves the other four cases.
                        EEPROM.EEPROMAddress.ProfileData = MainPage.Functions.HIDSetFeature(new byte[5] { 0x00, 0xC4, 0x0C, P, 0x00 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 0x4E, 0x05, 0x00, 0x4E, 150);
                        // The cache gets its own array, sized to the device reply. Later edits to
                        // ProfileData therefore do not change it, and OK has to update both
                        // explicitly.
                        EEPROM.EEPROMAddress.Profile1Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int i = 0; i < EEPROM.EEPROMAddress.Profile1Data.Length; i++)
                        {
                            EEPROM.EEPROMAddress.Profile1Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                        }
                    }
                    else
                    {
                        // Copies the cache into the existing ProfileData array. That array must
                        // already exist and be at least as long as the cache.
                        for (int i = 0; i < EEPROM.EEPROMAddress.Profile1Data.Length; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i] = EEPROM.EEPROMAddress.Profile1Data[i];
                        }
                    }
                    break;
                // Profile 1 follows the same read-or-copy path with Profile2Data.
                case 1:
                    if (EEPROM.EEPROMAddress.Profile2Data == null)
                    {
                        EEPROM.EEPROMAddress.ProfileName = MainPage.Functions.HIDSetFeature(new byte[5] { 0x00, 0xC4, 0x0C, P, 0x02 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 0x4E, 0x05, 0x00, 0x4E, 150);
                        EEPROM.EEPROMAddress.ProfileData = MainPage.Functions.HIDSetFeature(new byte[5] { 0x00, 0xC4, 0x0C, P, 0x00 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 0x4E, 0x05, 0x00, 0x4E, 150);
                        EEPROM.EEPROMAddress.Profile2Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int i = 0; i < EEPROM.EEPROMAddress.Profile2Data.Length; i++)
                        {
                            EEPROM.EEPROMAddress.Profile2Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                        }
                    }
                    else
                    {
                        for (int i = 0; i < EEPROM.EEPROMAddress.Profile2Data.Length; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i] = EEPROM.EEPROMAddress.Profile2Data[i];
                        }
                    }
                    break;
                // Profile 2 follows the same path with Profile3Data.
                case 2:
                    if (EEPROM.EEPROMAddress.Profile3Data == null)
                    {
                        EEPROM.EEPROMAddress.ProfileName = MainPage.Functions.HIDSetFeature(new byte[5] { 0x00, 0xC4, 0x0C, P, 0x02 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 0x4E, 0x05, 0x00, 0x4E, 150);
                        EEPROM.EEPROMAddress.ProfileData = MainPage.Functions.HIDSetFeature(new byte[5] { 0x00, 0xC4, 0x0C, P, 0x00 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 0x4E, 0x05, 0x00, 0x4E, 150);
                        EEPROM.EEPROMAddress.Profile3Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int i = 0; i < EEPROM.EEPROMAddress.Profile3Data.Length; i++)
                        {
                            EEPROM.EEPROMAddress.Profile3Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                        }
                    }
                    else
                    {
                        for (int i = 0; i < EEPROM.EEPROMAddress.Profile3Data.Length; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i] = EEPROM.EEPROMAddress.Profile3Data[i];
                        }
                    }
                    break;
                // Profile 3 follows the same path with Profile4Data.
                case 3:
                    if (EEPROM.EEPROMAddress.Profile4Data == null)
                    {
                        EEPROM.EEPROMAddress.ProfileName = MainPage.Functions.HIDSetFeature(new byte[5] { 0x00, 0xC4, 0x0C, P, 0x02 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 0x4E, 0x05, 0x00, 0x4E, 150);
                        EEPROM.EEPROMAddress.ProfileData = MainPage.Functions.HIDSetFeature(new byte[5] { 0x00, 0xC4, 0x0C, P, 0x00 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 0x4E, 0x05, 0x00, 0x4E, 150);
                        EEPROM.EEPROMAddress.Profile4Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int i = 0; i < EEPROM.EEPROMAddress.Profile4Data.Length; i++)
                        {
                            EEPROM.EEPROMAddress.Profile4Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                        }
                    }
                    else
                    {
                        for (int i = 0; i < EEPROM.EEPROMAddress.Profile4Data.Length; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i] = EEPROM.EEPROMAddress.Profile4Data[i];
                        }
                    }
                    break;
                // Profile 4 follows the same path with Profile5Data.
                case 4:
                    if (EEPROM.EEPROMAddress.Profile5Data == null)
                    {
                        EEPROM.EEPROMAddress.ProfileName = MainPage.Functions.HIDSetFeature(new byte[5] { 0x00, 0xC4, 0x0C, P, 0x02 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 0x4E, 0x05, 0x00, 0x4E, 150);
                        EEPROM.EEPROMAddress.ProfileData = MainPage.Functions.HIDSetFeature(new byte[5] { 0x00, 0xC4, 0x0C, P, 0x00 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 0x4E, 0x05, 0x00, 0x4E, 150);
                        EEPROM.EEPROMAddress.Profile5Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int i = 0; i < EEPROM.EEPROMAddress.Profile5Data.Length; i++)
                        {
                            EEPROM.EEPROMAddress.Profile5Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                        }
                    }
                    else
                    {
                        for (int i = 0; i < EEPROM.EEPROMAddress.Profile5Data.Length; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i] = EEPROM.EEPROMAddress.Profile5Data[i];
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Window message hook that Window_Loaded installs. For message 0xFF with wParam 0xA203 or
        /// 0xA303, it reloads the dialog from the shared EEPROM.EEPROMAddress.ProfileData, showing
        /// the wait cursor while initData runs. It always returns zero and never sets handled, so
        /// every message still reaches normal processing.
        /// </summary>
        private System.IntPtr WndProc(System.IntPtr hwnd, int Msg, System.IntPtr wParam, System.IntPtr lParam, ref bool handled)
        {
            switch (Msg)
            {
                case 0xFF:
                    int WMsg = wParam.ToInt32();
                    if (WMsg == 0xA203 || WMsg == 0xA303)
                    {
                        Cursor = System.Windows.Input.Cursors.Wait;
                        initData(EEPROM.EEPROMAddress.ProfileData);
                        Cursor = null;
                    }
                    break;
            }
            return System.IntPtr.Zero;
        }

        #region 事件
        /// <summary>
        /// The window handle that HwndSource needs exists by the Loaded event. windowisactive is
        /// raised only now, so the slider and text handlers ignore the changes made during
        /// construction.
        /// </summary>
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            //消息監聽
            System.Windows.Interop.HwndSource.FromHwnd(new System.Windows.Interop.WindowInteropHelper(this).Handle).AddHook(new System.Windows.Interop.HwndSourceHook(WndProc));
            windowisactive = true;
            // Initialization can enable ApplyB, for example through DLEVELS_SelectionChanged.
            // Disabling it here means it turns on only after a real edit.
            ApplyB.IsEnabled = false;
        }

        //視窗拖曳
        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // WindowMouseXY comes from Window_MouseMove in window coordinates, so only presses
                // inside the top strip (x < 545, y < 33) start a drag. DragMove throws
                // InvalidOperationException when the left button is not down, and that case is
                // ignored.
                if (WindowMouseXY.X < 545 && WindowMouseXY.Y < 33)
                {
                    DragMove();
                }
            }
            catch (System.InvalidOperationException) { }
        }

        private void Window_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Tracks the pointer relative to this window so the drag check can test the title
            // strip.
            WindowMouseXY = System.Windows.Input.Mouse.GetPosition(this);
        }

        //ApplyB_MOUSEENTER
        private void ApplyB_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hover over the apply label swaps in the ON background image, keeping the white
            // foreground.
            MainPage.LabelSet.BackGround((System.Windows.Controls.Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png"), Color1);
        }

        //ApplyB_MOUSELEAVE
        private void ApplyB_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Leaving the label restores the OFF background image.
            MainPage.LabelSet.BackGround((System.Windows.Controls.Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png"), Color1);
        }

        //ApplyB_MOUSEDOWN
        private void ApplyB_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Marks the press handled so it stops bubbling to the parent elements.
            e.Handled = true;
        }

        //Cancel_MOUSEUP
        private void CancelB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Starts at byte 4, the first byte this dialog edits. Every byte whose edited or last
            // applied value differs from the saved profile is restored and sent to the device with
            // offset i − 4, so byte 8 goes out as offset 4.
            for (int i = 4; i < BProfileData.Length; i++)
            {
                // A byte is restored when either the working value or the last-applied value
                // differs from the stored profile. This also catches bytes that were applied to
                // the device and then edited back to their stored value.
                if (BProfileData[i] != EEPROM.EEPROMAddress.ProfileData[i] || BProfileRawData[i] != EEPROM.EEPROMAddress.ProfileData[i])
                {
                    BProfileData[i] = EEPROM.EEPROMAddress.ProfileData[i];
                    MainPage.Functions.SetFeature(new byte[6] { 0x00, 0xC4, 0x0F, 0x00, (byte)(i - 4), BProfileData[i] }, MainPage.Define.MouseDevice, 9);
                }
            }

            // After the byte loop, two more reports carry only the low hex digit of byte 6 and
            // byte 7. Example: byte 7 = 0x31 gives "31", so 0x01 is sent. The same pair of reports
            // ends OK and Apply.
            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xC5, 0x00, 0x2E, System.Convert.ToByte(string.Format("{0:X2}", BProfileData[6]).Substring(1, 1), 16) }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xC4, 0x0F, 0x01, System.Convert.ToByte(string.Format("{0:X2}", BProfileData[7]).Substring(1, 1), 16) }, MainPage.Define.MouseDevice, 9);
            // Setting DialogResult closes the modal dialog. False tells the caller the edits were
            // discarded.
            DialogResult = false;
        }

        //OK_MOUSEUP
        private void OKB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Unlike Apply and Cancel, this loop starts at byte 0. Each byte that differs from the
            // stored profile, or was changed since the last Apply, is written to the shared
            // ProfileData and to the cache for MainPage.Define.NowProfile, then sent to the
            // device.
            for (int i = 0; i < BProfileData.Length; i++)
            {
                if (BProfileData[i] != EEPROM.EEPROMAddress.ProfileData[i] || BProfileRawData[i] != BProfileData[i])
                {
                    EEPROM.EEPROMAddress.ProfileData[i] = BProfileData[i];
                    // Only the cache for the current profile is updated. When NowProfile is
                    // outside 0–4, only ProfileData changes.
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
                    }
                    MainPage.Functions.SetFeature(new byte[6] { 0x00, 0xC4, 0x0F, 0x00, (byte)(i - 4), BProfileData[i] }, MainPage.Define.MouseDevice, 9);
                }
            }
            // Sends the low hex digits of bytes 6 and 7, as Apply and Cancel also do.
            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xC5, 0x00, 0x2E, System.Convert.ToByte(string.Format("{0:X2}", BProfileData[6]).Substring(1, 1), 16) }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xC4, 0x0F, 0x01, System.Convert.ToByte(string.Format("{0:X2}", BProfileData[7]).Substring(1, 1), 16) }, MainPage.Define.MouseDevice, 9);
            // True closes the dialog and tells the caller the edits were kept.
            DialogResult = true;
        }

        //Apply_MOUSEUP
        private void ApplyB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Sends only the bytes edited since the previous Apply, comparing against the
            // last-applied copy. Updating that copy first keeps the next Apply from resending the
            // same bytes. It also lets Cancel see these bytes as differing from the stored
            // profile.
            for (int i = 4; i < BProfileData.Length; i++)
            {
                if (BProfileData[i] != BProfileRawData[i])
                {
                    BProfileRawData[i] = BProfileData[i];
                    MainPage.Functions.SetFeature(new byte[6] { 0x00, 0xC4, 0x0F, 0x00, (byte)(i - 4), BProfileData[i] }, MainPage.Define.MouseDevice, 9);
                }
            }
            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xC5, 0x00, 0x2E, System.Convert.ToByte(string.Format("{0:X2}", BProfileData[6]).Substring(1, 1), 16) }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xC4, 0x0F, 0x01, System.Convert.ToByte(string.Format("{0:X2}", BProfileData[7]).Substring(1, 1), 16) }, MainPage.Define.MouseDevice, 9);
            // ApplyB stays disabled until some handler records a new edit.
            ApplyB.IsEnabled = false;
        }

        //DPI層級
        private void DLEVELS_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Rewrites the stage count in byte 7's high digit from the chosen DLEVELS index. The
            // active stage in the low digit is kept if it still fits. Otherwise it moves to the
            // last remaining stage, whose grid then gets Z-index 1. Example: 0x32 with index 1
            // chosen has active 2 > 1, so the byte becomes 0x21 with D2 active. Choosing index 3
            // instead gives 0x42.
            string Stemp = string.Format("{0:X2}", BProfileData[7]);
            string Stemp2 = Stemp.Substring(1, 1);

            switch (DLEVELS.SelectedIndex)
            {
                // One stage always forces stage 0 active and byte 7 to 0x10. Only D1 stays
                // visible.
                case 0:
                    Stemp = "10";
                    Stemp2 = "0";
                    System.Windows.Controls.Panel.SetZIndex(D1, 1);
                    System.Windows.Controls.Panel.SetZIndex(D2, 0);
                    System.Windows.Controls.Panel.SetZIndex(D3, 0);
                    System.Windows.Controls.Panel.SetZIndex(D4, 0);
                    BProfileData[7] = System.Convert.ToByte(Stemp, 16);
                    D1.Visibility = System.Windows.Visibility.Visible;
                    D2.Visibility = System.Windows.Visibility.Hidden;
                    D3.Visibility = System.Windows.Visibility.Hidden;
                    D4.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case 1:
                    // The digit is parsed as decimal, so only 0–3 are expected here. When the
                    // active stage still fits, only the high digit changes.
                    if (System.Convert.ToInt32(Stemp2) > 1)
                    {
                        Stemp = "21";
                        Stemp2 = "1";
                        System.Windows.Controls.Panel.SetZIndex(D1, 0);
                        System.Windows.Controls.Panel.SetZIndex(D2, 1);
                        System.Windows.Controls.Panel.SetZIndex(D3, 0);
                        System.Windows.Controls.Panel.SetZIndex(D4, 0);
                    }
                    else
                    {
                        Stemp = "2" + Stemp2;
                    }
                    BProfileData[7] = System.Convert.ToByte(Stemp, 16);
                    D1.Visibility = System.Windows.Visibility.Visible;
                    D2.Visibility = System.Windows.Visibility.Visible;
                    D3.Visibility = System.Windows.Visibility.Hidden;
                    D4.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case 2:
                    // Three stages: an active stage of 3 falls back to stage 2. D1–D3 are visible.
                    if (System.Convert.ToInt32(Stemp2) > 2)
                    {
                        Stemp = "32";
                        Stemp2 = "2";
                        System.Windows.Controls.Panel.SetZIndex(D1, 0);
                        System.Windows.Controls.Panel.SetZIndex(D2, 0);
                        System.Windows.Controls.Panel.SetZIndex(D3, 1);
                        System.Windows.Controls.Panel.SetZIndex(D4, 0);
                    }
                    else
                    {
                        Stemp = "3" + Stemp2;
                    }
                    BProfileData[7] = System.Convert.ToByte(Stemp, 16);
                    D1.Visibility = System.Windows.Visibility.Visible;
                    D2.Visibility = System.Windows.Visibility.Visible;
                    D3.Visibility = System.Windows.Visibility.Visible;
                    D4.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case 3:
                    // Four stages: the active stage always fits, because the low digit only goes
                    // up to 3. All four grids are visible.
                    if (System.Convert.ToInt32(Stemp2) > 3)
                    {
                        Stemp = "43";
                        Stemp2 = "3";
                        System.Windows.Controls.Panel.SetZIndex(D1, 0);
                        System.Windows.Controls.Panel.SetZIndex(D2, 0);
                        System.Windows.Controls.Panel.SetZIndex(D3, 0);
                        System.Windows.Controls.Panel.SetZIndex(D4, 1);
                    }
                    else
                    {
                        Stemp = "4" + Stemp2;
                    }
                    BProfileData[7] = System.Convert.ToByte(Stemp, 16);
                    D1.Visibility = System.Windows.Visibility.Visible;
                    D2.Visibility = System.Windows.Visibility.Visible;
                    D3.Visibility = System.Windows.Visibility.Visible;
                    D4.Visibility = System.Windows.Visibility.Visible;
                    break;
            }

            //更新DPI的UI值
            UpdateDPIUIValue(System.Convert.ToByte(Stemp2));
            // A stage-count change counts as an edit, so ApplyB turns on.
            ApplyB.IsEnabled = true;
        }

        private void D1_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Marks the press handled so it stops bubbling to the parent elements.
            e.Handled = true;
        }

        private void D1_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Shared click handler for the four stage grids, chosen by the sender's Name. The T?X
            // preview handlers also call it with a grid passed in. It makes that stage active
            // (Z-index 1), keeps byte 7's high digit and sets the low digit to 0–3. It then shows
            // the stage's linked or separate sliders using the same toggle sequence as
            // UpdateDPIUIValue. Example: 0x31 and a click on D3 give 0x32.
            windowisactive = false;
            string Winlock = (LinkB2.Background as System.Windows.Media.ImageBrush).ImageSource.ToString();
            string Stemp = string.Format("{0:X2}", BProfileData[7]);
            string Stemp2 = Stemp.Substring(1, 1);

            if (((System.Windows.Controls.Grid)sender).Name == "D1")
            {
                System.Windows.Controls.Panel.SetZIndex(D1, 1);
                System.Windows.Controls.Panel.SetZIndex(D2, 0);
                System.Windows.Controls.Panel.SetZIndex(D3, 0);
                System.Windows.Controls.Panel.SetZIndex(D4, 0);
                BProfileData[7] = System.Convert.ToByte(Stemp.Substring(0, 1) + "0", 16);

                // Z-index is set before LinkB2 toggles, so the link handlers show and hide the
                // boxes of the newly active stage.
                if (BProfileData[8] == BProfileData[9])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;

                    SenSlider.Value = BProfileData[8];
                }
                else
                {
                    SenSliderGrid.Visibility = System.Windows.Visibility.Visible;
                    SenSlider.Visibility = System.Windows.Visibility.Hidden;
                    XY.Visibility = System.Windows.Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;

                    windowisactive = true;
                    SenSliderX.Value = BProfileData[8];
                    SenSliderY.Value = BProfileData[9];
                }
            }
            else if (((System.Windows.Controls.Grid)sender).Name == "D2")
            {
                // D2 keeps its X and Y in bytes 10 and 11.
                System.Windows.Controls.Panel.SetZIndex(D1, 0);
                System.Windows.Controls.Panel.SetZIndex(D2, 1);
                System.Windows.Controls.Panel.SetZIndex(D3, 0);
                System.Windows.Controls.Panel.SetZIndex(D4, 0);
                BProfileData[7] = System.Convert.ToByte(Stemp.Substring(0, 1) + "1", 16);
                if (BProfileData[10] == BProfileData[11])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;

                    SenSlider.Value = BProfileData[10];
                }
                else
                {
                    SenSliderGrid.Visibility = System.Windows.Visibility.Visible;
                    SenSlider.Visibility = System.Windows.Visibility.Hidden;
                    XY.Visibility = System.Windows.Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;

                    windowisactive = true;
                    SenSliderX.Value = BProfileData[10];
                    SenSliderY.Value = BProfileData[11];
                }
            }
            else if (((System.Windows.Controls.Grid)sender).Name == "D3")
            {
                // D3 keeps its X and Y in bytes 12 and 13.
                System.Windows.Controls.Panel.SetZIndex(D1, 0);
                System.Windows.Controls.Panel.SetZIndex(D2, 0);
                System.Windows.Controls.Panel.SetZIndex(D3, 1);
                System.Windows.Controls.Panel.SetZIndex(D4, 0);
                BProfileData[7] = System.Convert.ToByte(Stemp.Substring(0, 1) + "2", 16);
                if (BProfileData[12] == BProfileData[13])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;

                    SenSlider.Value = BProfileData[12];
                }
                else
                {
                    SenSliderGrid.Visibility = System.Windows.Visibility.Visible;
                    SenSlider.Visibility = System.Windows.Visibility.Hidden;
                    XY.Visibility = System.Windows.Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;

                    windowisactive = true;
                    SenSliderX.Value = BProfileData[12];
                    SenSliderY.Value = BProfileData[13];
                }
            }
            else if (((System.Windows.Controls.Grid)sender).Name == "D4")
            {
                // D4 keeps its X and Y in bytes 14 and 15.
                System.Windows.Controls.Panel.SetZIndex(D1, 0);
                System.Windows.Controls.Panel.SetZIndex(D2, 0);
                System.Windows.Controls.Panel.SetZIndex(D3, 0);
                System.Windows.Controls.Panel.SetZIndex(D4, 1);
                BProfileData[7] = System.Convert.ToByte(Stemp.Substring(0, 1) + "3", 16);
                if (BProfileData[14] == BProfileData[15])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;

                    SenSlider.Value = BProfileData[14];
                }
                else
                {
                    SenSliderGrid.Visibility = System.Windows.Visibility.Visible;
                    SenSlider.Visibility = System.Windows.Visibility.Hidden;
                    XY.Visibility = System.Windows.Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;

                    windowisactive = true;
                    SenSliderX.Value = BProfileData[14];
                    SenSliderY.Value = BProfileData[15];
                }
            }
            // Switching the active stage changes byte 7, so ApplyB turns on.
            ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Shared by SenSliderX, SenSliderY and SenSlider, chosen by the sender's Name. It works
        /// only while windowisactive. It rounds the value to an integer, which re-enters the
        /// handler once. It then moves the value label and writes the active stage's bytes, found
        /// from the grid whose Z-index is 1.
        /// </summary>
        private void SenSlider_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {
            if (windowisactive)
            {
                // ValueChanged can fire while XAML is still loading, before the X, Y and XY label
                // fields are set. The null check skips that case.
                if (X != null && Y != null && XY != null)
                {
                    ((System.Windows.Controls.Slider)sender).Value = System.Convert.ToInt32(((System.Windows.Controls.Slider)sender).Value);

                    if (((System.Windows.Controls.Slider)sender).Name == "SenSliderX")
                    {
                        // The label tracks the thumb at 3.3 units per step from x = 11. Example:
                        // value 16 gives 11 + 15 × 3.3 = 60.5. The label and box show value × 100,
                        // and the stage's X byte takes the raw value.
                        X.Margin = new System.Windows.Thickness(11 + (((System.Windows.Controls.Slider)sender).Value - 1) * 3.3, 4, 0, 0);
                        X.Content = ((System.Windows.Controls.Slider)sender).Value * 100;
                        if (System.Windows.Controls.Panel.GetZIndex(D1) == 1)
                        {
                            T1X.Text = X.Content.ToString();
                            BProfileData[8] = (byte)((System.Windows.Controls.Slider)sender).Value;
                        }
                        else if (System.Windows.Controls.Panel.GetZIndex(D2) == 1)
                        {
                            T2X.Text = X.Content.ToString();
                            BProfileData[10] = (byte)((System.Windows.Controls.Slider)sender).Value;
                        }
                        else if (System.Windows.Controls.Panel.GetZIndex(D3) == 1)
                        {
                            T3X.Text = X.Content.ToString();
                            BProfileData[12] = (byte)((System.Windows.Controls.Slider)sender).Value;
                        }
                        else if (System.Windows.Controls.Panel.GetZIndex(D4) == 1)
                        {
                            T4X.Text = X.Content.ToString();
                            BProfileData[14] = (byte)((System.Windows.Controls.Slider)sender).Value;
                        }
                    }
                    else if (((System.Windows.Controls.Slider)sender).Name == "SenSliderY")
                    {
                        // Same tracking for the Y label at a top margin of 33. The active stage's
                        // Y byte takes the value.
                        Y.Margin = new System.Windows.Thickness(11 + (((System.Windows.Controls.Slider)sender).Value - 1) * 3.3, 33, 0, 0);
                        Y.Content = ((System.Windows.Controls.Slider)sender).Value * 100;
                        if (System.Windows.Controls.Panel.GetZIndex(D1) == 1)
                        {
                            T1Y.Text = Y.Content.ToString();
                            BProfileData[9] = (byte)((System.Windows.Controls.Slider)sender).Value;
                        }
                        else if (System.Windows.Controls.Panel.GetZIndex(D2) == 1)
                        {
                            T2Y.Text = Y.Content.ToString();
                            BProfileData[11] = (byte)((System.Windows.Controls.Slider)sender).Value;
                        }
                        else if (System.Windows.Controls.Panel.GetZIndex(D3) == 1)
                        {
                            T3Y.Text = Y.Content.ToString();
                            BProfileData[13] = (byte)((System.Windows.Controls.Slider)sender).Value;
                        }
                        else if (System.Windows.Controls.Panel.GetZIndex(D4) == 1)
                        {
                            T4Y.Text = Y.Content.ToString();
                            BProfileData[15] = (byte)((System.Windows.Controls.Slider)sender).Value;
                        }
                    }
                    else if (((System.Windows.Controls.Slider)sender).Name == "SenSlider")
                    {
                        // The single-slider label starts at x = 80, top 214. Both X and Y bytes
                        // get the same value, so UpdateDPIUIValue later sees the stage as linked.
                        XY.Margin = new System.Windows.Thickness(80 + (((System.Windows.Controls.Slider)sender).Value - 1) * 3.3, 214, 0, 0);
                        XY.Content = ((System.Windows.Controls.Slider)sender).Value * 100;
                        if (System.Windows.Controls.Panel.GetZIndex(D1) == 1)
                        {
                            T1XY.Text = XY.Content.ToString();
                            BProfileData[8] = (byte)((System.Windows.Controls.Slider)sender).Value;
                            BProfileData[9] = (byte)((System.Windows.Controls.Slider)sender).Value;
                        }
                        else if (System.Windows.Controls.Panel.GetZIndex(D2) == 1)
                        {
                            T2XY.Text = XY.Content.ToString();
                            BProfileData[10] = (byte)((System.Windows.Controls.Slider)sender).Value;
                            BProfileData[11] = (byte)((System.Windows.Controls.Slider)sender).Value;
                        }
                        else if (System.Windows.Controls.Panel.GetZIndex(D3) == 1)
                        {
                            T3XY.Text = XY.Content.ToString();
                            BProfileData[12] = (byte)((System.Windows.Controls.Slider)sender).Value;
                            BProfileData[13] = (byte)((System.Windows.Controls.Slider)sender).Value;
                        }
                        else if (System.Windows.Controls.Panel.GetZIndex(D4) == 1)
                        {
                            T4XY.Text = XY.Content.ToString();
                            BProfileData[14] = (byte)((System.Windows.Controls.Slider)sender).Value;
                            BProfileData[15] = (byte)((System.Windows.Controls.Slider)sender).Value;
                        }
                    }
                }
                // Any slider move while the dialog is active counts as an edit.
                ApplyB.IsEnabled = true;
            }
        }

        //回報率
        private void P125_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Shared Checked handler for P125, P250, P500, P1000, SON and SOFF, chosen by Name. It
            // writes only while the window IsActive, so checks made by initData during
            // construction do not change the byte. Rate buttons keep the high nibble of byte 4 and
            // replace the low nibble with a one-hot code. Example: 0x12 with P125 gives "0001" +
            // "1000", which is 0x18.
            if (IsActive)
            {
                string SCombine;
                SCombine = System.Convert.ToString(BProfileData[4], 2);
                if (SCombine.Length < 8)
                {
                    int i = 0;
                    while (SCombine.Length < 8)
                    {
                        SCombine = "0" + SCombine;
                        i++;
                    }
                }

                if (((System.Windows.Controls.RadioButton)sender).Name == "P125")
                {
                    BProfileData[4] = System.Convert.ToByte(SCombine.Substring(0, 4) + "1000", 2);
                }
                else if (((System.Windows.Controls.RadioButton)sender).Name == "P250")
                {
                    BProfileData[4] = System.Convert.ToByte(SCombine.Substring(0, 4) + "0100", 2);
                }
                else if (((System.Windows.Controls.RadioButton)sender).Name == "P500")
                {
                    BProfileData[4] = System.Convert.ToByte(SCombine.Substring(0, 4) + "0010", 2);
                }
                else if (((System.Windows.Controls.RadioButton)sender).Name == "P1000")
                {
                    BProfileData[4] = System.Convert.ToByte(SCombine.Substring(0, 4) + "0001", 2);
                }
                else if (((System.Windows.Controls.RadioButton)sender).Name == "SON")
                {
                    SCombine = System.Convert.ToString(BProfileData[4], 2);
                    if (SCombine.Length < 8)
                    {
                        int i = 0;
                        while (SCombine.Length < 8)
                        {
                            SCombine = "0" + SCombine;
                            i++;
                        }
                    }

                    // SON sets bit 4 (string index 3) and keeps the other seven bits.
                    BProfileData[4] = System.Convert.ToByte(SCombine.Substring(0, 3) + "1" + SCombine.Substring(4, 4), 2);
                }
                else if (((System.Windows.Controls.RadioButton)sender).Name == "SOFF")
                {
                    // Turning the sensor off first needs confirmation in a modal warning owned by
                    // this window.
                    var Windows = new Warning.Warning("Warning!", "Turning OFF the sensor will disable current mouse movement. Ensure you have another mouse before disabling.") { Owner = this };
                    Windows.ShowDialog();
                    if (Windows.DialogResult == true)//OK
                    {
                        SCombine = System.Convert.ToString(BProfileData[4], 2);
                        if (SCombine.Length < 8)
                        {
                            int i = 0;
                            while (SCombine.Length < 8)
                            {
                                SCombine = "0" + SCombine;
                                i++;
                            }
                        }
                        // On confirmation, bit 4 is cleared. Example: 0x12 becomes 0x02.
                        BProfileData[4] = System.Convert.ToByte(SCombine.Substring(0, 3) + "0" + SCombine.Substring(4, 4), 2);
                    }
                    else
                    { SON.IsChecked = true; }
                }
                // Also reached after a declined SOFF. Re-checking SON runs this handler for SON
                // first, which sets bit 4 again.
                ApplyB.IsEnabled = true;
            }
        }

        private void LiftOFFSlider_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {
            // Rounds the slider to a whole number, which re-enters this handler once. It then
            // stores value + 128 in byte 6, so the high bit is set. Example: 10 gives 138,
            // formatted as "8A" and parsed back to 0x8A. The null check covers ValueChanged firing
            // before initData has made the array.
            if (IsActive)
            {
                if (BProfileData != null)
                {
                    LiftOFFSlider.Value = System.Convert.ToInt16(LiftOFFSlider.Value);
                    BProfileData[6] = System.Convert.ToByte(string.Format("{0:X2}", (int)LiftOFFSlider.Value + 128), 16);
                }
                ApplyB.IsEnabled = true;
            }
        }

        private void T1X_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Marks every key handled except the ten top-row digit keys and the ten numpad digit
            // keys.
            if ((e.Key != System.Windows.Input.Key.D0 &&
                e.Key != System.Windows.Input.Key.D1 &&
                e.Key != System.Windows.Input.Key.D2 &&
                e.Key != System.Windows.Input.Key.D3 &&
                e.Key != System.Windows.Input.Key.D4 &&
                e.Key != System.Windows.Input.Key.D5 &&
                e.Key != System.Windows.Input.Key.D6 &&
                e.Key != System.Windows.Input.Key.D7 &&
                e.Key != System.Windows.Input.Key.D8 &&
                e.Key != System.Windows.Input.Key.D9 &&
                e.Key != System.Windows.Input.Key.NumPad0 &&
                e.Key != System.Windows.Input.Key.NumPad1 &&
                e.Key != System.Windows.Input.Key.NumPad2 &&
                e.Key != System.Windows.Input.Key.NumPad3 &&
                e.Key != System.Windows.Input.Key.NumPad4 &&
                e.Key != System.Windows.Input.Key.NumPad5 &&
                e.Key != System.Windows.Input.Key.NumPad6 &&
                e.Key != System.Windows.Input.Key.NumPad7 &&
                e.Key != System.Windows.Input.Key.NumPad8 &&
                e.Key != System.Windows.Input.Key.NumPad9))
            {
                e.Handled = true;
            }
        }

        private void T1X_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Shared by the separate X and Y boxes. Text longer than five characters is cut to
            // five, and numbers above 11000 become "11000". Each reassignment of Text re-enters
            // this handler. Parse failures, such as empty text, are ignored.
            if (((System.Windows.Controls.TextBox)sender).Text.Length > 5)
            {
                ((System.Windows.Controls.TextBox)sender).Text = ((System.Windows.Controls.TextBox)sender).Text.Remove(5);
            }
            try
            { if (System.Convert.ToInt32(((System.Windows.Controls.TextBox)sender).Text) > 11000) { ((System.Windows.Controls.TextBox)sender).Text = "11000"; } }
            catch (System.SystemException) { }

            if (windowisactive)
            {
                // A box whose Name contains "X" drives SenSliderX, and any other drives
                // SenSliderY. Integer division by 100 drops the remainder: "1650" gives 16.
                if (((System.Windows.Controls.TextBox)sender).Name.Contains("X"))
                {
                    try
                    { SenSliderX.Value = (System.Convert.ToInt32(((System.Windows.Controls.TextBox)sender).Text) / 100); }
                    catch (System.SystemException) { }
                }
                else
                {
                    try
                    { SenSliderY.Value = (System.Convert.ToInt32(((System.Windows.Controls.TextBox)sender).Text) / 100); }
                    catch (System.SystemException) { }
                }
            }
            ((System.Windows.Controls.TextBox)sender).Select(((System.Windows.Controls.TextBox)sender).Text.Length, 0);
        }

        /// <summary>
        /// Clicking stage 1's box while stage 1 is inactive first makes the stage active, as a
        /// click on D1 would. Focus then returns to the box, so typing goes into it.
        /// </summary>
        private void T1X_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (System.Windows.Controls.Panel.GetZIndex(D1) == 0)
            {
                D1_MouseLeftButtonUp(D1, e);
                ((System.Windows.Controls.Control)sender).Focus();
            }
        }

        /// <summary>
        /// Same for stage 2's box, routed through the shared handler with D2.
        /// </summary>
        private void T2X_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (System.Windows.Controls.Panel.GetZIndex(D2) == 0)
            {
                D1_MouseLeftButtonUp(D2, e);
                ((System.Windows.Controls.Control)sender).Focus();
            }
        }

        /// <summary>
        /// Same for stage 3's box, with D3.
        /// </summary>
        private void T3X_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (System.Windows.Controls.Panel.GetZIndex(D3) == 0)
            {
                D1_MouseLeftButtonUp(D3, e);
                ((System.Windows.Controls.Control)sender).Focus();
            }
        }

        /// <summary>
        /// Same for stage 4's box, with D4.
        /// </summary>
        private void T4X_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (System.Windows.Controls.Panel.GetZIndex(D4) == 0)
            {
                D1_MouseLeftButtonUp(D4, e);
                ((System.Windows.Controls.Control)sender).Focus();
            }
        }

        /// <summary>
        /// Same length and 11000 limits as the separate boxes. The text then drives SenSlider,
        /// whose handler writes both bytes of the active stage. Integer division by 100 drops the
        /// remainder.
        /// </summary>
        private void T1XY_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (((System.Windows.Controls.TextBox)sender).Text.Length > 5)
            {
                ((System.Windows.Controls.TextBox)sender).Text = ((System.Windows.Controls.TextBox)sender).Text.Remove(5);
            }

            try
            { if (System.Convert.ToInt32(((System.Windows.Controls.TextBox)sender).Text) > 11000) { ((System.Windows.Controls.TextBox)sender).Text = "11000"; } }
            catch (System.SystemException) { }

            if (windowisactive)
            {
                try
                {
                    SenSlider.Value = (System.Convert.ToInt32(((System.Windows.Controls.TextBox)sender).Text) / 100);
                }
                catch (System.SystemException) { }
            }
        }

        //linkb2 CHECKED
        private void LinkB2_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Switches to separate X and Y sliders. When windowisactive, both start from the
            // single slider's value, so the bytes stay equal until one is moved. During
            // UpdateDPIUIValue and the stage clicks the flag is false, and the caller sets the
            // sliders afterwards.
            SenSliderGrid.Visibility = System.Windows.Visibility.Visible;
            SenSlider.Visibility = System.Windows.Visibility.Hidden;
            XY.Visibility = System.Windows.Visibility.Hidden;

            if (windowisactive)
            {
                SenSliderX.Value = SenSlider.Value;
                SenSliderY.Value = SenSlider.Value;
            }

            // Only the active stage's boxes change: its X and Y boxes are shown and its XY box
            // hidden.
            if (System.Windows.Controls.Panel.GetZIndex(D1) == 1)
            {
                T1X.Visibility = System.Windows.Visibility.Visible;
                T1Y.Visibility = System.Windows.Visibility.Visible;
                LT1X.Visibility = System.Windows.Visibility.Visible;
                LT1Y.Visibility = System.Windows.Visibility.Visible;
                T1X.IsEnabled = true;
                T1Y.IsEnabled = true;
                LT1X.IsEnabled = true;
                LT1Y.IsEnabled = true;

                T1XY.Visibility = System.Windows.Visibility.Hidden;
                T1XY.IsEnabled = false;
            }
            else if (System.Windows.Controls.Panel.GetZIndex(D2) == 1)
            {
                T2X.Visibility = System.Windows.Visibility.Visible;
                T2Y.Visibility = System.Windows.Visibility.Visible;
                LT2X.Visibility = System.Windows.Visibility.Visible;
                LT2Y.Visibility = System.Windows.Visibility.Visible;
                T2X.IsEnabled = true;
                T2Y.IsEnabled = true;
                LT2X.IsEnabled = true;
                LT2Y.IsEnabled = true;

                T2XY.Visibility = System.Windows.Visibility.Hidden;
                T2XY.IsEnabled = false;
            }
            else if (System.Windows.Controls.Panel.GetZIndex(D3) == 1)
            {
                T3X.Visibility = System.Windows.Visibility.Visible;
                T3Y.Visibility = System.Windows.Visibility.Visible;
                LT3X.Visibility = System.Windows.Visibility.Visible;
                LT3Y.Visibility = System.Windows.Visibility.Visible;
                T3X.IsEnabled = true;
                T3Y.IsEnabled = true;
                LT3X.IsEnabled = true;
                LT3Y.IsEnabled = true;

                T3XY.Visibility = System.Windows.Visibility.Hidden;
                T3XY.IsEnabled = false;
            }
            else if (System.Windows.Controls.Panel.GetZIndex(D4) == 1)
            {
                T4X.Visibility = System.Windows.Visibility.Visible;
                T4Y.Visibility = System.Windows.Visibility.Visible;
                LT4X.Visibility = System.Windows.Visibility.Visible;
                LT4Y.Visibility = System.Windows.Visibility.Visible;
                T4X.IsEnabled = true;
                T4Y.IsEnabled = true;
                LT4X.IsEnabled = true;
                LT4Y.IsEnabled = true;

                T4XY.Visibility = System.Windows.Visibility.Hidden;
                T4XY.IsEnabled = false;
            }
            ApplyB.IsEnabled = true;
        }

        //linkb2 UNCHECKED
        private void LinkB2_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Switches back to the single slider. SenSlider takes the X value. When it already
            // equals X, it is first moved one step away and then back, so ValueChanged still fires
            // and writes X into both bytes. Example: SenSlider 16, X 16, Y 20 goes to 17 and back
            // to 16, leaving both bytes at 16. At the minimum or maximum the step goes inward to
            // stay in range.
            SenSliderGrid.Visibility = System.Windows.Visibility.Hidden;
            SenSlider.Visibility = System.Windows.Visibility.Visible;
            XY.Visibility = System.Windows.Visibility.Visible;

            if (windowisactive)
            {
                if (SenSlider.Value != SenSliderX.Value)
                { SenSlider.Value = SenSliderX.Value; }
                else if (SenSlider.Value == SenSlider.Minimum)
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


            // Only the active stage's boxes change: its XY box is shown and its X and Y boxes
            // hidden.
            if (System.Windows.Controls.Panel.GetZIndex(D1) == 1)
            {
                T1X.Visibility = System.Windows.Visibility.Hidden;
                T1Y.Visibility = System.Windows.Visibility.Hidden;
                LT1X.Visibility = System.Windows.Visibility.Hidden;
                LT1Y.Visibility = System.Windows.Visibility.Hidden;
                T1X.IsEnabled = false;
                T1Y.IsEnabled = false;
                LT1X.IsEnabled = false;
                LT1Y.IsEnabled = false;

                T1XY.Visibility = System.Windows.Visibility.Visible;
                T1XY.IsEnabled = true;
            }
            else if (System.Windows.Controls.Panel.GetZIndex(D2) == 1)
            {
                T2X.Visibility = System.Windows.Visibility.Hidden;
                T2Y.Visibility = System.Windows.Visibility.Hidden;
                LT2X.Visibility = System.Windows.Visibility.Hidden;
                LT2Y.Visibility = System.Windows.Visibility.Hidden;
                T2X.IsEnabled = false;
                T2Y.IsEnabled = false;
                LT2X.IsEnabled = false;
                LT2Y.IsEnabled = false;

                T2XY.Visibility = System.Windows.Visibility.Visible;
                T2XY.IsEnabled = true;
            }
            else if (System.Windows.Controls.Panel.GetZIndex(D3) == 1)
            {
                T3X.Visibility = System.Windows.Visibility.Hidden;
                T3Y.Visibility = System.Windows.Visibility.Hidden;
                LT3X.Visibility = System.Windows.Visibility.Hidden;
                LT3Y.Visibility = System.Windows.Visibility.Hidden;
                T3X.IsEnabled = false;
                T3Y.IsEnabled = false;
                LT3X.IsEnabled = false;
                LT3Y.IsEnabled = false;

                T3XY.Visibility = System.Windows.Visibility.Visible;
                T3XY.IsEnabled = true;
            }
            else if (System.Windows.Controls.Panel.GetZIndex(D4) == 1)
            {
                T4X.Visibility = System.Windows.Visibility.Hidden;
                T4Y.Visibility = System.Windows.Visibility.Hidden;
                LT4X.Visibility = System.Windows.Visibility.Hidden;
                LT4Y.Visibility = System.Windows.Visibility.Hidden;
                T4X.IsEnabled = false;
                T4Y.IsEnabled = false;
                LT4X.IsEnabled = false;
                LT4Y.IsEnabled = false;

                T4XY.Visibility = System.Windows.Visibility.Visible;
                T4XY.IsEnabled = true;
            }
            ApplyB.IsEnabled = true;
        }

        private void BSlider_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {
            // Byte 16 takes the slider value cast to byte. If the assignment throws, both the byte
            // and the slider are set to 4, which re-enters this handler.
            if (IsActive)
            {
                try
                {
                    BProfileData[16] = (byte)BSlider.Value;
                }
                catch (System.SystemException) { BProfileData[16] = 4; BSlider.Value = 4; }
                ApplyB.IsEnabled = true;
            }
        }

        private void ASlider_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {
            if (IsActive)
            {
                // Rounds ASlider, which re-enters the handler once. It then writes the value as
                // one hex digit with 0x80 added into byte 5. Example: 3 gives "3", which is 3,
                // plus 0x80 gives 0x83. initData reads the value back from that low digit.
                ASlider.Value = System.Math.Round(ASlider.Value, 0);
                BProfileData[5] = (byte)((System.Convert.ToByte(string.Format("{0:X1}", (int)ASlider.Value), 16)) + 0x80);
                ApplyB.IsEnabled = true;
            }
        }

        //作用中
        private void Window_Activated(object sender, System.EventArgs e)
        {
            // Restores full opacity when no owned window remains. It does the same when the first
            // owned window has a DialogResult, or when reading it throws.
            if (OwnedWindows.Count > 0)
            {
                try
                {
                    if (OwnedWindows[0].DialogResult != null)
                        Opacity = 1;
                }
                catch (System.Exception) { Opacity = 1; }
            }
            else { Opacity = 1; }
        }

        private void T1X_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Leaves the press unhandled so it keeps routing and the text box still receives it.
            e.Handled = false;
        }
        #endregion
    }
}
