/*
 * Edits one 256-byte profile block inside a device settings array in a dialog, and sends changed
 * bytes to the mouse through MainPage.Functions.SetFeature. The constructor copies the incoming
 * array into a working copy (BProfileData), which the control handlers edit, and a snapshot
 * (BProfileRawData) of what was last loaded or applied. initData, SwitchDPI and UpdateDPIUIValue
 * then decode the block at offset 256 * MainPage.Define.NowProfile into the controls. Four level
 * tabs D1–D4 share one set of sliders and text boxes, and whichever tab has Panel z-index 1
 * decides which bytes they write. Apply sends bytes that differ from the snapshot; OK also stores
 * them in EEPROM.EEPROMAddress.ProfileData and closes with true; Cancel resends the stored bytes
 * and closes with false. The windowisactive flag and Window.IsActive stop handlers from writing
 * back while the controls are being filled in.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interop;
using System.Management;
using System.Media;
using System.Linq;


namespace PritaTix.WindowControl.VENTUSZ
{
    public partial class Performace : Window
    {
        /// <summary>
        /// Working copy of the whole settings array. Every handler edits it at 256 *
        /// MainPage.Define.NowProfile + n, so byte n of profile 1 lives at index 256 + n. It has
        /// the same length as the array passed to initData.
        /// </summary>
        byte[] BProfileData;
        /// <summary>
        /// Snapshot of the bytes as last loaded or last sent by Apply. Apply sends only bytes where
        /// the working copy differs from it and then updates it. OK and Cancel also compare against
        /// it, so bytes already sent by Apply are still handled when the dialog closes.
        /// </summary>
        byte[] BProfileRawData;
        /// <summary>
        /// Gate for the slider and text box handlers. UpdateDPIUIValue and D1_MouseLeftButtonUp
        /// clear it while they rewrite text boxes and toggle LinkB2, so those writes do not feed
        /// back into the sliders. They set it again just before assigning slider values, so that
        /// SenSlider_ValueChanged writes the bytes and moves the labels.
        /// </summary>
        bool windowisactive;
        /// <summary>
        /// Passes the root grid's children to the shared MainPage helper. The constructor calls it
        /// after InitializeComponent has created the named elements and before any profile data is
        /// shown.
        /// </summary>
        private void PathUIString()
        {
            // MainG is the window's root grid, so the helper sees every top-level child of the
            // layout.
            MainPage.Functions.PathUIString(MainG.Children);
        }

        /// <summary>
        /// Pointer position relative to the window, refreshed on every mouse move and read by the
        /// drag handler when the left button goes down.
        /// </summary>
        Point WindowMouseXY = new Point(0, 0);
        /// <summary>
        /// Opaque white brush passed along with the Apply button's hover background images.
        /// </summary>
        System.Windows.Media.SolidColorBrush Color1 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));

        /// <summary>
        /// InitializeComponent must come first because initData reads and sets the named controls.
        /// Window.IsActive is still false here, so the radio button and A/B slider handlers do not
        /// write back while initData checks and moves them.
        /// </summary>
        public Performace(byte[] Data)
        {
            // Creates the named controls from the XAML; every later step refers to them.
            InitializeComponent();
            PathUIString();
            // Copies Data rather than keeping a reference, so edits here do not touch the caller's
            // array until OK writes them back.
            initData(Data);
        }
        /// <summary>
        /// Decodes byte 6 of the current profile. The low nibble picks the active level tab by
        /// z-index, and the high nibble picks the level count in DLEVELS. Example: 0x32 pads to
        /// "00110010"; the low nibble 0010 = 2 raises D3, and the high nibble 0011 = 3 selects
        /// DLEVELS index 2. UpdateDPIUIValue(2) then runs.
        /// </summary>
        void SwitchDPI()
        {
            // Convert.ToString(b, 2) drops leading zeros, so 5 becomes "101". Padding to eight
            // characters makes string position 0 always bit 7 and position 7 always bit 0, which
            // the Substring calls below depend on.
            string SenData = System.Convert.ToString(BProfileData[6 + (256 * MainPage.Define.NowProfile)], 2);

            if (SenData.Length < 8)
            {
                int s = 0;
                while (SenData.Length < 8)
                {
                    SenData = "0" + SenData;
                    s = s + 1;
                }
            }

            // Positions 4–7 are the low nibble. Only 0–3 match a case; any other value leaves the
            // four z-indexes as they were.
            string LevelData = SenData.Substring(4, 4);

            // Exactly one of D1–D4 gets z-index 1. The other handlers test Panel.GetZIndex(Dn) ==
            // 1 to decide which level's bytes they edit.
            switch (System.Convert.ToInt32(LevelData, 2))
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
                default:
                    break;
            }

            // The high nibble holds a count of 1–4, stored as DLEVELS index count − 1. Setting
            // SelectedIndex to a different value raises DLEVELS_SelectionChanged, which rewrites
            // byte 6 and refreshes the level controls before this method continues. A count of 0
            // or above 4 leaves the selection unchanged.
            string Level4Data = SenData.Substring(0, 4);
            switch (System.Convert.ToInt32(Level4Data, 2))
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

            // Passes the whole low nibble. UpdateDPIUIValue acts only on 0–3 and otherwise just
            // refreshes the text boxes.
            UpdateDPIUIValue(System.Convert.ToByte(LevelData, 2));
        }
        /// <summary>
        /// Loads a profile array into both copies and sets every control from the current profile.
        /// It is called from the constructor and again from WndProc on a reload. The array must
        /// hold at least 256 * (NowProfile + 1) bytes, because Apply, OK and Cancel index up to
        /// offset + 255.
        /// </summary>
        void initData(byte[] Data)
        {
            // Fresh arrays are allocated, so on a reload any unapplied edits in the working copy
            // are discarded, and the stored EEPROM array is read but not aliased.
            BProfileData = new byte[Data.Length];
            BProfileRawData = new byte[Data.Length];
            for (int i = 0; i < Data.Length; i++)
            {
                BProfileData[i] = Data[i];

                BProfileRawData[i] = Data[i];
            }
            // Runs after both copies are filled, because SwitchDPI and UpdateDPIUIValue read the
            // working copy.
            SwitchDPI();
            // Byte 0 of the profile: its low nibble selects the polling radio button, and position
            // 3 of the padded string (bit 4) selects sensor on or off. Example: 0x12 gives
            // "00010010"; the low nibble 0010 = 2 checks P500 and position 3 is '1', so SON is
            // checked.
            string SenData = System.Convert.ToString(BProfileData[0 + (256 * MainPage.Define.NowProfile)], 2);
            if (SenData.Length < 8)
            {
                int s = 0;
                while (SenData.Length < 8)
                {
                    SenData = "0" + SenData;
                    s = s + 1;
                }
            }

            // The low nibble is read as a one-hot value: 1 → P1000, 2 → P500, 4 → P250, 8 → P125.
            // Any other value leaves all four radio buttons as they were.
            switch (System.Convert.ToByte(SenData.Substring(4, 4),2))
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

            // Position 3 of the padded string is bit 4 (value 16); the P125_Checked handler writes
            // the same position for SON and SOFF.
            if(SenData.Substring(3, 1) == "1")
            {
                SON.IsChecked = true;
            }
            else
            {
                SOFF.IsChecked = true;
            }
            // Byte 3 goes to BSlider unchanged. If the assignment throws, the slider falls back to
            // 4.
            try
            {
                // BSlider_ValueChanged is gated on Window.IsActive, so this assignment does not
                // write byte 3 back during construction.
                BSlider.Value = BProfileData[3 + MainPage.Define.NowProfile * 256];
            }
            catch (Exception)
            {
                BSlider.Value =4;
            }
            // Byte 1 is stored with an offset of 128, the inverse of ASlider_ValueChanged. A
            // stored 125 shows as −3, and 128 shows as 0. If the assignment throws, the slider
            // falls back to 0.
            try
            {
                ASlider.Value = (BProfileData[1 + MainPage.Define.NowProfile * 256] - 128);
            }
            catch (Exception)
            {
                ASlider.Value = 0;
            }
        

            // Only the low hex digit of byte 2 is shown. Example: 0x8A formats as "8A", the digit
            // "A" gives 10, and the slider moves to 10. Digits below 7 move the slider to its
            // minimum.
            string liftoff_temp = String.Format("{0:X2}", BProfileData[2 + (256 * MainPage.Define.NowProfile)]);
            string liftoff = liftoff_temp.Substring(1, 1);
            if (System.Convert.ToInt16(liftoff, 16) < 7)
            {
                // LiftOFFSlider_ValueChanged is not gated on IsActive or windowisactive. Whenever
                // this assignment changes the slider, it writes 128 + the slider value into byte 2
                // straight away.
                LiftOFFSlider.Value = LiftOFFSlider.Minimum;
            }
            else if (System.Convert.ToInt16(liftoff, 16) > 15)
            {
                LiftOFFSlider.Value = LiftOFFSlider.Maximum;
            }
            else
            {
                // Example: digit 10 moves the slider to 10, and the handler stores 128 + 10 = 138
                // = 0x8A, which keeps the same low digit that the send paths extract.
                LiftOFFSlider.Value = System.Convert.ToInt16(liftoff, 16);
            }
        }
        /// <summary>
        /// Refreshes the per-level controls. For all four levels it shows either one linked box or
        /// separate X and Y boxes, and fills their text. Then, for the level index in device (0–3),
        /// it sets the link toggle and moves the matching sliders. Other device values only refresh
        /// the text boxes.
        /// </summary>
        void UpdateDPIUIValue(int device)
        {
            // Cleared so the text box assignments and the LinkB2 toggling below do not push values
            // into the sliders through their handlers.
            windowisactive = false;

            string LinkB2Image = ((ImageBrush)LinkB2.Background).ImageSource.ToString();

            // Each level uses three bytes: a flag byte, then X, then Y (7/8/9, 10/11/12, 13/14/15,
            // 16/17/18). Equal X and Y bytes mean the level is shown in linked mode, with only the
            // combined T1XY box visible.
            if(BProfileData[8 + (MainPage.Define.NowProfile * 256)] == BProfileData[9 + (MainPage.Define.NowProfile * 256)])//low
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

            // The same test for the second level, using bytes 11 and 12.
            if (BProfileData[11 + (MainPage.Define.NowProfile * 256)] == BProfileData[12 + (MainPage.Define.NowProfile * 256)])//  mid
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
            // The same test for the third level, using bytes 14 and 15.
            if (BProfileData[14 + (MainPage.Define.NowProfile * 256)] == BProfileData[15 + (MainPage.Define.NowProfile * 256)])//  high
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
            // The same test for the fourth level, using bytes 17 and 18.
            if (BProfileData[17 + (MainPage.Define.NowProfile * 256)] == BProfileData[18 + (MainPage.Define.NowProfile * 256)])//  super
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
            // A95_225PathSliderValue turns a stored byte and its flag into slider units, and the
            // result is multiplied by 100 for display. The X box uses flag bit 0 and the Y box
            // flag bit 1. The combined box passes the whole flag byte, which is 0 or 3 when
            // written by the linked slider.
            T1X.Text = (MainPage.Functions.A95_225PathSliderValue(BProfileData[8 + (256 * MainPage.Define.NowProfile)], MainPage.Functions.ReturnBitData(BProfileData[7 + (256 * MainPage.Define.NowProfile)], 0)) * 100).ToString();
            T1Y.Text = (MainPage.Functions.A95_225PathSliderValue(BProfileData[9 + (256 * MainPage.Define.NowProfile)], MainPage.Functions.ReturnBitData(BProfileData[7 + (256 * MainPage.Define.NowProfile)], 1)) * 100).ToString();
            // With windowisactive false, T1XY_TextChanged only trims and clamps this text and does
            // not move SenSlider.
            T1XY.Text = (MainPage.Functions.A95_225PathSliderValue(BProfileData[9 + (256 *MainPage.Define.NowProfile)], BProfileData[7 + (256 * MainPage.Define.NowProfile)]) * 100).ToString();

            T2X.Text = (MainPage.Functions.A95_225PathSliderValue(BProfileData[11 + (256 * MainPage.Define.NowProfile)], MainPage.Functions.ReturnBitData(BProfileData[10 + (256 * MainPage.Define.NowProfile)], 0)) * 100).ToString();
            T2Y.Text = (MainPage.Functions.A95_225PathSliderValue(BProfileData[12 + (256 * MainPage.Define.NowProfile)], MainPage.Functions.ReturnBitData(BProfileData[10 + (256 * MainPage.Define.NowProfile)], 1)) * 100).ToString();
            T2XY.Text = (MainPage.Functions.A95_225PathSliderValue(BProfileData[12 + (256 * MainPage.Define.NowProfile)], BProfileData[10 + (256 * MainPage.Define.NowProfile)]) * 100).ToString();

            T3X.Text = (MainPage.Functions.A95_225PathSliderValue(BProfileData[14 + (256 * MainPage.Define.NowProfile)], MainPage.Functions.ReturnBitData(BProfileData[13 + (256 * MainPage.Define.NowProfile)], 0)) * 100).ToString();
            T3Y.Text = (MainPage.Functions.A95_225PathSliderValue(BProfileData[15 + (256 * MainPage.Define.NowProfile)], MainPage.Functions.ReturnBitData(BProfileData[13 + (256 * MainPage.Define.NowProfile)], 1)) * 100).ToString();
            T3XY.Text = (MainPage.Functions.A95_225PathSliderValue(BProfileData[15 + (256 * MainPage.Define.NowProfile)], BProfileData[13 + (256 * MainPage.Define.NowProfile)]) * 100).ToString();

            T4X.Text = (MainPage.Functions.A95_225PathSliderValue(BProfileData[17 + (256 * MainPage.Define.NowProfile)], MainPage.Functions.ReturnBitData(BProfileData[16 + (256 * MainPage.Define.NowProfile)], 0)) * 100).ToString();
            T4Y.Text = (MainPage.Functions.A95_225PathSliderValue(BProfileData[18 + (256 * MainPage.Define.NowProfile)], MainPage.Functions.ReturnBitData(BProfileData[16 + (256 * MainPage.Define.NowProfile)], 1)) * 100).ToString();
            T4XY.Text = (MainPage.Functions.A95_225PathSliderValue(BProfileData[18 + (256 * MainPage.Define.NowProfile)], BProfileData[16 + (256 * MainPage.Define.NowProfile)]) * 100).ToString();

            // device selects which level's bytes drive the sliders; the four cases differ only in
            // the byte offsets (7–9, 10–12, 13–15, 16–18).
            switch (device)
            {
                case 0:
                    // A linked level drives the single SenSlider; a split level drives SenSliderX
                    // and SenSliderY.
                    if (BProfileData[8 + (MainPage.Define.NowProfile * 256)] == BProfileData[9 + (MainPage.Define.NowProfile * 256)])//low
                    {
                        // Setting true and then false makes Unchecked fire even if the toggle was
                        // already off, so the linked layout is applied. Because windowisactive is
                        // still false, LinkB2_Unchecked skips its slider sync and only changes
                        // visibility and enables Apply.
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;

                        // Re-enabled before the slider assignment, so SenSlider_ValueChanged
                        // rounds the value, moves the XY label and writes the same bytes back. The
                        // handler runs only if the value actually changes.
                        windowisactive = true;

                        // Passes the whole flag byte, matching the linked form in which both flag
                        // bits are set or both are clear.
                        SenSlider.Value = MainPage.Functions.A95_225PathSliderValue(BProfileData[8 + (MainPage.Define.NowProfile * 256)], BProfileData[7 + (MainPage.Define.NowProfile * 256)]);
                    }
                    else
                    {
                        // The split layout is set directly. Then false followed by true forces
                        // Checked to fire, and its copy of SenSlider into both axis sliders is
                        // skipped while windowisactive is false.
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;

                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;

                        windowisactive = true;
                        // X uses flag bit 0 with byte 8 and Y uses flag bit 1 with byte 9. Each
                        // assignment goes through SenSlider_ValueChanged, which writes its byte
                        // back and updates the T1X or T1Y text.
                        SenSliderX.Value = MainPage.Functions.A95_225PathSliderValue(BProfileData[8 + (MainPage.Define.NowProfile * 256)], MainPage.Functions.ReturnBitData(BProfileData[7 + (MainPage.Define.NowProfile * 256)],0));
                        SenSliderY.Value = MainPage.Functions.A95_225PathSliderValue(BProfileData[9 + (MainPage.Define.NowProfile * 256)], MainPage.Functions.ReturnBitData(BProfileData[7 + (MainPage.Define.NowProfile * 256)], 1));
                    }
                    break;
                // Second level: flag byte 10, X byte 11, Y byte 12.
                case 1:
                    if (BProfileData[11 + (MainPage.Define.NowProfile * 256)] == BProfileData[12 + (MainPage.Define.NowProfile * 256)])//mid
                    {
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;

                        windowisactive = true;
                        SenSlider.Value = MainPage.Functions.A95_225PathSliderValue(BProfileData[11 + (MainPage.Define.NowProfile * 256)], BProfileData[10 + (MainPage.Define.NowProfile * 256)]);
                    }
                    else
                    {
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;

                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;

                        windowisactive = true;
                        SenSliderX.Value = MainPage.Functions.A95_225PathSliderValue(BProfileData[11 + (MainPage.Define.NowProfile * 256)], MainPage.Functions.ReturnBitData(BProfileData[10 + (MainPage.Define.NowProfile * 256)],0));
                        SenSliderY.Value = MainPage.Functions.A95_225PathSliderValue(BProfileData[12 + (MainPage.Define.NowProfile * 256)], MainPage.Functions.ReturnBitData(BProfileData[10 + (MainPage.Define.NowProfile * 256)], 1));
                    }
                    break;
                // Third level: flag byte 13, X byte 14, Y byte 15.
                case 2:
                    if (BProfileData[14 + (MainPage.Define.NowProfile * 256)] == BProfileData[15 + (MainPage.Define.NowProfile * 256)])//high
                    {
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;

                        windowisactive = true;
                        SenSlider.Value = MainPage.Functions.A95_225PathSliderValue(BProfileData[14 + (MainPage.Define.NowProfile * 256)], BProfileData[13 + (MainPage.Define.NowProfile * 256)]);
                    }
                    else
                    {
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;

                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;

                        windowisactive = true;
                        SenSliderX.Value = MainPage.Functions.A95_225PathSliderValue(BProfileData[14 + (MainPage.Define.NowProfile * 256)], MainPage.Functions.ReturnBitData(BProfileData[13 + (MainPage.Define.NowProfile * 256)], 0));
                        SenSliderY.Value = MainPage.Functions.A95_225PathSliderValue(BProfileData[15 + (MainPage.Define.NowProfile * 256)], MainPage.Functions.ReturnBitData(BProfileData[13 + (MainPage.Define.NowProfile * 256)], 1));
                    }
                    break;
                // Fourth level: flag byte 16, X byte 17, Y byte 18.
                case 3:
                    if (BProfileData[17 + (MainPage.Define.NowProfile * 256)] == BProfileData[18 + (MainPage.Define.NowProfile * 256)])//super
                    {
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;

                        windowisactive = true;
                        SenSlider.Value = MainPage.Functions.A95_225PathSliderValue(BProfileData[17 + (MainPage.Define.NowProfile * 256)], BProfileData[16 + (MainPage.Define.NowProfile * 256)]);
                    }
                    else
                    {
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;

                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;

                        windowisactive = true;
                        SenSliderX.Value = MainPage.Functions.A95_225PathSliderValue(BProfileData[17 + (MainPage.Define.NowProfile * 256)], MainPage.Functions.ReturnBitData(BProfileData[16 + (MainPage.Define.NowProfile * 256)],0));
                        SenSliderY.Value = MainPage.Functions.A95_225PathSliderValue(BProfileData[18 + (MainPage.Define.NowProfile * 256)], MainPage.Functions.ReturnBitData(BProfileData[16 + (MainPage.Define.NowProfile * 256)], 1));
                    }
                    break;
                default:
                    break; 
            }
        }
        /// <summary>
        /// Window message hook added in Window_Loaded. Message 255 with either of the two listed
        /// wParam values reloads both copies from the stored profile through initData, which
        /// discards unapplied edits. It always returns zero and never sets handled, so WPF still
        /// processes every message.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (Msg == 255)
            {
                int WParamValue = (int)wParam;

                switch(WParamValue)
                {
                    case 41475:
                    case 41731:
                        // A wait cursor is shown while the controls are rebuilt; setting Cursor to
                        // null afterwards restores the inherited cursor.
                        this.Cursor = Cursors.Wait;
                        // After a reload Apply is usually left enabled, because the LinkB2
                        // handlers that initData triggers enable it unconditionally.
                        initData(EEPROM.EEPROMAddress.ProfileData);
                        this.Cursor = null;
                        break;
                    default:
                        break;

                }
            }
            return IntPtr.Zero;
        }       
        /// <summary>
        /// The native handle exists only once the window has been created, so the hook is added
        /// here rather than in the constructor.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);

            source.AddHook(WndProc);

            // From here on, slider and text box edits write into the working copy.
            windowisactive = true;

            // Disabled last, because the handlers that initData triggered during construction may
            // already have enabled it even though nothing has been edited.
            ApplyB.IsEnabled = false;

        }

        /// <summary>
        /// Drags the window only when the last recorded pointer position is inside the 545 × 33
        /// pixel strip at its top-left. DragMove throws InvalidOperationException when the left
        /// button is no longer pressed; that case is ignored.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // WindowMouseXY comes from the last MouseMove, not from this click; without any
                // prior move it is still (0, 0), which counts as inside the strip.
                if (WindowMouseXY.X < 545 && WindowMouseXY.Y < 33)
                {
                    DragMove();
                }
            }
            catch (InvalidOperationException) { }
        }

        /// <summary>
        /// Keeps WindowMouseXY current for the drag check.
        /// </summary>
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            WindowMouseXY = Mouse.GetPosition(this);
        }

        /// <summary>
        /// Hover look for the Apply label: the "ON" image with white text.
        /// </summary>
        private void ApplyB_MouseEnter(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png"), Color1);
        }

        /// <summary>
        /// Restores the "OFF" image when the pointer leaves.
        /// </summary>
        private void ApplyB_MouseLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png"), Color1);
        }

        /// <summary>
        /// Marks the press as handled; the Apply action itself runs on the button-up handler.
        /// </summary>
        private void ApplyB_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Reverts the current profile to the stored EEPROM bytes and closes the dialog with false.
        /// </summary>
        private void CancelB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            for (int i = 0; i < 256; i++)
            {
                // A byte is resent if either the working copy or the snapshot differs from the
                // stored value. The second test catches bytes that Apply sent earlier and that
                // were later edited back to the stored value. The snapshot itself is not reset,
                // since the window closes.
                if (BProfileData[i + (256 * MainPage.Define.NowProfile)] != EEPROM.EEPROMAddress.ProfileData[i + (256 * MainPage.Define.NowProfile)] || BProfileRawData[i + (256 * MainPage.Define.NowProfile)] != EEPROM.EEPROMAddress.ProfileData[i + (256 * MainPage.Define.NowProfile)])
                {
                    BProfileData[i + (256 * MainPage.Define.NowProfile)] = EEPROM.EEPROMAddress.ProfileData[i + (256 * MainPage.Define.NowProfile)];
                    // Per-byte write: position i within the profile (0–255) and its stored value.
                    // Only the profile-relative index is sent, not the absolute array index.
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 196, 15, 0, System.Convert.ToByte(i), BProfileData[i + (256 * MainPage.Define.NowProfile)] }, MainPage.Define.MouseDevice, 9);
                }
            }
            //package poll
            string liftoff_temp = String.Format("{0:X2}", BProfileData[2 + (256 * MainPage.Define.NowProfile)]);
            // Sends the low hex digit of byte 2; 0x8A sends 0x0A. Cancel sends it unconditionally,
            // while OK and Apply send it only when byte 2 is at least 5.
            string liftoff = liftoff_temp.Substring(1, 1);
            MainPage.Functions.SetFeature(new byte[] { 0x00, 197, 00, 0x2e, System.Convert.ToByte(liftoff, 16) }, MainPage.Define.MouseDevice, 9);//LiftOff

            // Sends the low hex digit of byte 6, the active-level bits written by the D1–D4
            // handlers. Example: 0x32 sends 2.
            string polling_temp = String.Format("{0:X2}", BProfileData[6 + (256 * MainPage.Define.NowProfile)]);
            string polling = polling_temp.Substring(1, 1);
            MainPage.Functions.SetFeature(new byte[] { 0x00, 196, 0x0f, 1, System.Convert.ToByte(polling, 16) }, MainPage.Define.MouseDevice, 9);//Polling
            // Setting DialogResult closes the dialog, and ShowDialog returns false to the caller.
            DialogResult = false;
        }

        /// <summary>
        /// Commits the edits. Changed bytes are written into the stored profile and to the device,
        /// then the two extra reports are sent and the dialog closes with true. The snapshot is not
        /// updated, because the window closes.
        /// </summary>
        private void OKB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // This compares against the stored profile and the last-applied snapshot. Bytes sent
            // earlier by Apply are therefore saved into EEPROM.EEPROMAddress.ProfileData here as
            // well, and bytes edited back after Apply are sent again.
            for (int i = 0; i < 256; i++)
            {
                if (BProfileData[i + (256 * MainPage.Define.NowProfile)] != EEPROM.EEPROMAddress.ProfileData[i + (256 * MainPage.Define.NowProfile)] || BProfileRawData[i + (256 * MainPage.Define.NowProfile)] != BProfileData[i + (256 * MainPage.Define.NowProfile)])
                {
                    // The stored array is updated before the send, so
                    // EEPROM.EEPROMAddress.ProfileData holds the new value even if the send fails.
                    EEPROM.EEPROMAddress.ProfileData[i + (256 * MainPage.Define.NowProfile)] = BProfileData[i + (256 * MainPage.Define.NowProfile)];
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 196, 15, 0, System.Convert.ToByte(i), BProfileData[i + (256 * MainPage.Define.NowProfile)] }, MainPage.Define.MouseDevice, 9);
                }
            }
            //package poll
            if (BProfileData[2 + (256 * MainPage.Define.NowProfile)] >= 5)
            {
                // Runs only when byte 2 is 5 or more. Values written by LiftOFFSlider_ValueChanged
                // are 128 + the slider value, so they pass this test.
                string liftoff_temp = String.Format("{0:X2}", BProfileData[2 + (256 * MainPage.Define.NowProfile)]);
                string liftoff = liftoff_temp.Substring(1, 1);
                MainPage.Functions.SetFeature(new byte[] { 0x00, 197, 00, 0x2e, System.Convert.ToByte(liftoff, 16) }, MainPage.Define.MouseDevice, 9);//LiftOff
            }            
            string polling_temp = String.Format("{0:X2}", BProfileData[6 + (256 * MainPage.Define.NowProfile)]);
            string polling = polling_temp.Substring(1, 1);
            MainPage.Functions.SetFeature(new byte[] { 0x00, 196, 0x0f, 1, System.Convert.ToByte(polling, 16) }, MainPage.Define.MouseDevice, 9);//Polling
            // Closes the dialog, and ShowDialog returns true to the caller.
            DialogResult = true;
        }

        /// <summary>
        /// Sends edited bytes to the device without saving them into the stored profile. Cancel can
        /// still restore the stored values, and OK still saves them.
        /// </summary>
        private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            for (int i = 0; i < 256; i++)
            {
                // Only bytes changed since the last load or Apply are sent. Updating the snapshot
                // means a second Apply with no new edits sends no per-byte reports.
                if (BProfileData[i + (256 * MainPage.Define.NowProfile)] != BProfileRawData[i + (256 * MainPage.Define.NowProfile)])
                {
                    BProfileRawData[i + (256 * MainPage.Define.NowProfile)] = BProfileData[i + (256 * MainPage.Define.NowProfile)];
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 196, 15, 0, System.Convert.ToByte(i), BProfileData[i + (256 * MainPage.Define.NowProfile)] }, MainPage.Define.MouseDevice, 9);
                }
            }
            // The same guard as in OK: lift-off is sent only when byte 2 is at least 5.
            if (BProfileData[2 + (256 * MainPage.Define.NowProfile)] >= 5)
            {
                string liftoff_temp = String.Format("{0:X2}", BProfileData[2 + (256 * MainPage.Define.NowProfile)]);
                string liftoff = liftoff_temp.Substring(1, 1);
                MainPage.Functions.SetFeature(new byte[] { 0x00, 197, 00, 0x2e, System.Convert.ToByte(liftoff, 16) }, MainPage.Define.MouseDevice, 9);//LiftOff
            }
            // The level report is sent on every Apply, even when byte 6 did not change.
            string polling_temp = String.Format("{0:X2}", BProfileData[6 + (256 * MainPage.Define.NowProfile)]);
            string polling = polling_temp.Substring(1, 1);
            MainPage.Functions.SetFeature(new byte[] { 0x00, 196, 0x0f, 1, System.Convert.ToByte(polling, 16) }, MainPage.Define.MouseDevice, 9);//Polling

            // Stays disabled until a handler marks the profile edited again.
            ApplyB.IsEnabled = false;
        }

        /// <summary>
        /// Rebuilds byte 6 when the level count changes. The high nibble becomes index + 1,
        /// positions 4–5 are kept, and the active level in positions 6–7 is clamped to the highest
        /// allowed level. Example: 0x43 ("01000011") with index 1 selected: the active level 3 is
        /// above 1, so it becomes "01", and the byte is "0010" + "00" + "01" = 0x21.
        /// </summary>
        private void DLEVELS_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The same eight-character padding as in SwitchDPI, so the Substring positions are
            // fixed bits.
            string SenData = System.Convert.ToString(BProfileData[6 + (256 * MainPage.Define.NowProfile)], 2);

            if (SenData.Length < 8)
            {
                int s = 0;
                while (SenData.Length < 8)
                {
                    SenData = "0" + SenData;
                    s = s + 1;
                }
            }

            // Positions 6–7 are the active level (0–3); positions 4–5 are carried over unchanged.
            string DPI_SenData = SenData.Substring(6,2);
            string Level_SenData = SenData.Substring(4, 2);

            switch (DLEVELS.SelectedIndex)
            {
                case 0:
                    // The active level may not exceed the selected index. If it does, the tab at
                    // the new top level is raised and the level bits are reset to that index.
                    if (System.Convert.ToInt16(DPI_SenData, 2) > 0)
                    {
                        Panel.SetZIndex(D1, 1);
                        Panel.SetZIndex(D2, 0);
                        Panel.SetZIndex(D3, 0);
                        Panel.SetZIndex(D4, 0);

                        DPI_SenData = "00";
                    }
                    // "0001" is a count of 1 level. Each case writes the count as index + 1 in the
                    // high nibble.
                    SenData = "0001" + Level_SenData + DPI_SenData;
                    BProfileData[6 + (256 * MainPage.Define.NowProfile)] = System.Convert.ToByte(SenData,2);                    
                    // Only the first index + 1 level tabs stay visible; the others are hidden.
                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Hidden;
                    D3.Visibility = Visibility.Hidden;
                    D4.Visibility = Visibility.Hidden;
                    break;
                case 1:
                    if (System.Convert.ToInt16(DPI_SenData, 2) > 1)
                    {
                        Panel.SetZIndex(D1, 0);
                        Panel.SetZIndex(D2, 1);
                        Panel.SetZIndex(D3, 0);
                        Panel.SetZIndex(D4, 0);

                        DPI_SenData = "01";
                    }
                    SenData = "0010" + Level_SenData + DPI_SenData;
                    BProfileData[6 + (256 * MainPage.Define.NowProfile)] = System.Convert.ToByte(SenData, 2);                    
                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Visible;
                    D3.Visibility = Visibility.Hidden;
                    D4.Visibility = Visibility.Hidden;
                    break;
                case 2:
                    if (System.Convert.ToInt16(DPI_SenData, 2) > 2)
                    {
                        Panel.SetZIndex(D1, 0);
                        Panel.SetZIndex(D2, 0);
                        Panel.SetZIndex(D3, 1);
                        Panel.SetZIndex(D4, 0);

                        DPI_SenData = "10";
                    }
                    SenData = "0011" + Level_SenData + DPI_SenData;

                    BProfileData[6 + (256 * MainPage.Define.NowProfile)] = System.Convert.ToByte(SenData,2);                    
                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Visible;
                    D3.Visibility = Visibility.Visible;
                    D4.Visibility = Visibility.Hidden;
                    break;
                case 3:
                    if (System.Convert.ToInt16(DPI_SenData, 2) > 3)
                    {
                        Panel.SetZIndex(D1, 0);
                        Panel.SetZIndex(D2, 0);
                        Panel.SetZIndex(D3, 0);
                        Panel.SetZIndex(D4, 1);

                        DPI_SenData = "11";
                    }
                    SenData = "0100" + Level_SenData + DPI_SenData;

                    BProfileData[6 + (256 * MainPage.Define.NowProfile)] = System.Convert.ToByte(SenData,2);                    
                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Visible;
                    D3.Visibility = Visibility.Visible;
                    D4.Visibility = Visibility.Visible;
                    break;
                default:
                    break;
            }

            // The two-bit string gives 0–3, so UpdateDPIUIValue always moves the sliders for a
            // valid level here.
            UpdateDPIUIValue(System.Convert.ToByte(DPI_SenData,2));
            // Any change of level count counts as an edit, even when it happens while SwitchDPI is
            // loading the profile.
            ApplyB.IsEnabled = true;
        }
        /// <summary>
        /// Marks the press handled; the level switch runs on button-up in D1_MouseLeftButtonUp.
        /// </summary>
        private void D1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// Shared by the four level tabs, and also called directly by the T?X preview handlers with
        /// the tab grid as sender. It sets positions 6–7 of byte 6 to the tab's index, raises that
        /// tab, and loads its values into the link toggle and sliders. The text boxes are left as
        /// they are.
        /// </summary>
        private void D1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Cleared so toggling LinkB2 below does not copy the previous slider value into the
            // axis sliders.
            windowisactive = false;
            string LinkB2Image = ((ImageBrush)LinkB2.Background).ImageSource.ToString();
            string SenData = System.Convert.ToString(BProfileData[6 + (256 * MainPage.Define.NowProfile)], 2);
            if (SenData.Length < 8)
            {
                int s = 0;
                while (SenData.Length < 8)
                {
                    SenData = "0" + SenData;
                    s = s + 1;
                }
            }

            // Example: byte 6 = 0x32 ("00110010") and D4 is clicked; "001100" + "11" gives 0x33.
            // The count bits in positions 0–3 are kept.
            if (((Grid)sender).Name == "D1")
            {
                BProfileData[6 + (256 * MainPage.Define.NowProfile)] = System.Convert.ToByte(SenData.Substring(0,6) + "00",2);

                Panel.SetZIndex(D1, 1);
                Panel.SetZIndex(D2, 0);
                Panel.SetZIndex(D3, 0);
                Panel.SetZIndex(D4, 0);

                // The same linked or split test and slider loading as UpdateDPIUIValue, for bytes
                // 7–9.
                if (BProfileData[8 + (MainPage.Define.NowProfile * 256)] == BProfileData[9 + (MainPage.Define.NowProfile * 256)])//low
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;

                    windowisactive = true;

                    SenSlider.Value = MainPage.Functions.A95_225PathSliderValue(BProfileData[8 + (MainPage.Define.NowProfile * 256)], BProfileData[7 + (MainPage.Define.NowProfile * 256)]);
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;

                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;

                    windowisactive = true;
                    SenSliderX.Value = MainPage.Functions.A95_225PathSliderValue(BProfileData[8 + (MainPage.Define.NowProfile * 256)], MainPage.Functions.ReturnBitData(BProfileData[7 + (MainPage.Define.NowProfile * 256)], 0));
                    SenSliderY.Value = MainPage.Functions.A95_225PathSliderValue(BProfileData[9 + (MainPage.Define.NowProfile * 256)], MainPage.Functions.ReturnBitData(BProfileData[7 + (MainPage.Define.NowProfile * 256)], 1));
                }

            }
            else if (((Grid)sender).Name == "D2")
            {
                BProfileData[6 + (256 * MainPage.Define.NowProfile)] = System.Convert.ToByte(SenData.Substring(0, 6) + "01", 2);

                Panel.SetZIndex(D1, 0);
                Panel.SetZIndex(D2, 1);
                Panel.SetZIndex(D3, 0);
                Panel.SetZIndex(D4, 0);

                if (BProfileData[11 + (MainPage.Define.NowProfile * 256)] == BProfileData[12 + (MainPage.Define.NowProfile * 256)])//mid
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;

                    windowisactive = true;
                    SenSlider.Value = MainPage.Functions.A95_225PathSliderValue(BProfileData[11 + (MainPage.Define.NowProfile * 256)], BProfileData[10 + (MainPage.Define.NowProfile * 256)]);
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;

                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;

                    windowisactive = true;
                    SenSliderX.Value = MainPage.Functions.A95_225PathSliderValue(BProfileData[11 + (MainPage.Define.NowProfile * 256)], MainPage.Functions.ReturnBitData(BProfileData[10 + (MainPage.Define.NowProfile * 256)], 0));
                    SenSliderY.Value = MainPage.Functions.A95_225PathSliderValue(BProfileData[12 + (MainPage.Define.NowProfile * 256)], MainPage.Functions.ReturnBitData(BProfileData[10 + (MainPage.Define.NowProfile * 256)], 1));
                }

            }
            else if (((Grid)sender).Name == "D3")
            {
                BProfileData[6 + (256 * MainPage.Define.NowProfile)] = System.Convert.ToByte(SenData.Substring(0, 6) + "10", 2);

                Panel.SetZIndex(D1, 0);
                Panel.SetZIndex(D2, 0);
                Panel.SetZIndex(D3, 1);
                Panel.SetZIndex(D4, 0);

                if (BProfileData[14 + (MainPage.Define.NowProfile * 256)] == BProfileData[15 + (MainPage.Define.NowProfile * 256)])//high
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;

                    windowisactive = true;
                    SenSlider.Value = MainPage.Functions.A95_225PathSliderValue(BProfileData[14 + (MainPage.Define.NowProfile * 256)], BProfileData[13 + (MainPage.Define.NowProfile * 256)]);
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;

                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;

                    windowisactive = true;
                    SenSliderX.Value = MainPage.Functions.A95_225PathSliderValue(BProfileData[14 + (MainPage.Define.NowProfile * 256)], MainPage.Functions.ReturnBitData(BProfileData[13 + (MainPage.Define.NowProfile * 256)], 0));
                    SenSliderY.Value = MainPage.Functions.A95_225PathSliderValue(BProfileData[15 + (MainPage.Define.NowProfile * 256)], MainPage.Functions.ReturnBitData(BProfileData[13 + (MainPage.Define.NowProfile * 256)], 1));
                }

            }
            else if (((Grid)sender).Name == "D4")
            {
                BProfileData[6 + (256 * MainPage.Define.NowProfile)] = System.Convert.ToByte(SenData.Substring(0, 6) + "11", 2);

                Panel.SetZIndex(D1, 0);
                Panel.SetZIndex(D2, 0);
                Panel.SetZIndex(D3, 0);
                Panel.SetZIndex(D4, 1);

                if (BProfileData[17 + (MainPage.Define.NowProfile * 256)] == BProfileData[18 + (MainPage.Define.NowProfile * 256)])//super
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;

                    windowisactive = true;
                    SenSlider.Value = MainPage.Functions.A95_225PathSliderValue(BProfileData[17 + (MainPage.Define.NowProfile * 256)], BProfileData[16 + (MainPage.Define.NowProfile * 256)]);
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;

                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;

                    windowisactive = true;
                    SenSliderX.Value = MainPage.Functions.A95_225PathSliderValue(BProfileData[17 + (MainPage.Define.NowProfile * 256)], MainPage.Functions.ReturnBitData(BProfileData[16 + (MainPage.Define.NowProfile * 256)], 0));
                    SenSliderY.Value = MainPage.Functions.A95_225PathSliderValue(BProfileData[18 + (MainPage.Define.NowProfile * 256)], MainPage.Functions.ReturnBitData(BProfileData[16 + (MainPage.Define.NowProfile * 256)], 1));
                }

            }

            // Switching tabs enables Apply because byte 6 has changed.
            ApplyB.IsEnabled = true;
        }
        /// <summary>
        /// Shared by SenSliderX, SenSliderY and the linked SenSlider. It writes the new value into
        /// the bytes of whichever level tab has z-index 1, moves the value label and updates that
        /// level's text box. All of this is skipped while windowisactive is false.
        /// </summary>
        private void SenSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (windowisactive == true)
            {
                // Skips the byte and label work until the three value labels exist.
                if ((X != null) && (Y != null) && (XY != null))
                {
                    ((Slider)sender).Value = System.Convert.ToInt32(((Slider)sender).Value);
                    // The rounding assignment just above raises this handler once more with the
                    // whole-number value; on that pass the value is already whole, so it does not
                    // change again.
                    if (((Slider)sender).Name == "SenSliderX")
                    {
                        // The label tracks the thumb at 3 pixels per step from a left margin of
                        // 11. Example: a value of 16 gives 11 + 15 × 3 = 56 pixels, and the label
                        // shows 1600.
                        X.Margin = new Thickness(11 + ((((Slider)sender).Value - 1) * 3), 4, 0, 0);
                        X.Content = ((Slider)sender).Value * 100;


                        // Only the raised tab's level is written. If no tab has z-index 1, nothing
                        // is stored.
                        if (Panel.GetZIndex(D1) == 1)//low
                        {
                            // Bit 0 of the flag byte is set when the value is above 57 and cleared
                            // otherwise: 58 sets it, 57 clears it. The flag and the stored byte
                            // are read back together by A95_225PathSliderValue.
                            if (((Slider)sender).Value > 57)
                            {
                                BProfileData[7 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.SetByteBit(BProfileData[7 + (256 * MainPage.Define.NowProfile)], 0, "1");
                            }
                            else
                            {
                                BProfileData[7 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.SetByteBit(BProfileData[7 + (256 * MainPage.Define.NowProfile)], 0, "0");
                            }
                            // Writing the text box raises T1X_TextChanged, which sends the value
                            // straight back to this slider; because the value is unchanged, no
                            // second change event follows.
                            T1X.Text = X.Content.ToString();
                            BProfileData[8 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D2) == 1)//mid
                        {
                            if (((Slider)sender).Value > 57)
                            {
                                BProfileData[10 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.SetByteBit(BProfileData[10 + (256 * MainPage.Define.NowProfile)], 0, "1");
                            }
                            else
                            {
                                BProfileData[10 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.SetByteBit(BProfileData[10 + (256 * MainPage.Define.NowProfile)], 0, "0");
                            }
                            T2X.Text = X.Content.ToString();
                            BProfileData[11 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D3) == 1)//high
                        {
                            if (((Slider)sender).Value > 57)
                            {
                                BProfileData[13 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.SetByteBit(BProfileData[13 + (256 * MainPage.Define.NowProfile)], 0, "1");
                            }
                            else
                            {
                                BProfileData[13 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.SetByteBit(BProfileData[13 + (256 * MainPage.Define.NowProfile)], 0, "0");
                            }
                            T3X.Text = X.Content.ToString();
                            BProfileData[14 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D4) == 1)//super
                        {
                            if (((Slider)sender).Value > 57)
                            {
                                BProfileData[16 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.SetByteBit(BProfileData[16 + (256 * MainPage.Define.NowProfile)], 0, "1");
                            }
                            else
                            {
                                BProfileData[16 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.SetByteBit(BProfileData[16 + (256 * MainPage.Define.NowProfile)], 0, "0");
                            }
                            T4X.Text = X.Content.ToString();
                            BProfileData[17 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                        }
                    }
                    // The Y slider uses flag bit 1 and the third byte of the level (9, 12, 15 or
                    // 18).
                    if (((Slider)sender).Name == "SenSliderY")
                    {
                        Y.Margin = new Thickness(11 + ((((Slider)sender).Value - 1) * 3), 33, 0, 0);
                        Y.Content = ((Slider)sender).Value * 100;

                        if (Panel.GetZIndex(D1) == 1)//low
                        {
                            T1Y.Text = Y.Content.ToString();
                            if (((Slider)sender).Value > 57)
                            {
                                BProfileData[7 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.SetByteBit(BProfileData[7 + (256 * MainPage.Define.NowProfile)], 1, "1");
                            }
                            else
                            {
                                BProfileData[7 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.SetByteBit(BProfileData[7 + (256 * MainPage.Define.NowProfile)], 1, "0");
                            }
                            BProfileData[9 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D2) == 1)//mid
                        {
                            if (((Slider)sender).Value > 57)
                            {
                                BProfileData[10 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.SetByteBit(BProfileData[10 + (256 * MainPage.Define.NowProfile)], 1, "1");
                            }
                            else
                            {
                                BProfileData[10 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.SetByteBit(BProfileData[10 + (256 * MainPage.Define.NowProfile)], 1, "0");
                            }
                            T2Y.Text = Y.Content.ToString();
                            BProfileData[12 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D3) == 1)//high
                        {
                            if (((Slider)sender).Value > 57)
                            {
                                BProfileData[13 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.SetByteBit(BProfileData[13 + (256 * MainPage.Define.NowProfile)], 1, "1");
                            }
                            else
                            {
                                BProfileData[13 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.SetByteBit(BProfileData[13 + (256 * MainPage.Define.NowProfile)], 1, "0");
                            }
                            T3Y.Text = Y.Content.ToString();
                            BProfileData[15 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D4) == 1)//super
                        {
                            if (((Slider)sender).Value > 57)
                            {
                                BProfileData[16 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.SetByteBit(BProfileData[16 + (256 * MainPage.Define.NowProfile)], 1, "1");
                            }
                            else
                            {
                                BProfileData[16 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.SetByteBit(BProfileData[16 + (256 * MainPage.Define.NowProfile)], 1, "0");
                            }
                            T4Y.Text = Y.Content.ToString();
                            BProfileData[18 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                        }

                    }
                    // In linked mode the whole flag byte becomes 3 (both bits set) or 0. X and Y
                    // get the same byte, which is how UpdateDPIUIValue recognises the level as
                    // linked next time.
                    if (((Slider)sender).Name == "SenSlider")
                    {

                        // The linked label starts 80 pixels from the left at a top of 214 and
                        // moves 3 pixels per step.
                        XY.Margin = new Thickness(80 + ((((Slider)sender).Value - 1) * 3), 214, 0, 0);
                        XY.Content = ((Slider)sender).Value * 100;

                        if (Panel.GetZIndex(D1) == 1)//low
                        {
                            if (((Slider)sender).Value > 57)
                            {
                                BProfileData[7 + (256 * MainPage.Define.NowProfile)] = 3;
                            }
                            else
                            {
                                BProfileData[7 + (256 * MainPage.Define.NowProfile)] = 0;
                            }
                            T1XY.Text = XY.Content.ToString();
                            BProfileData[8 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                            BProfileData[9 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D2) == 1)//mid
                        {
                            if (((Slider)sender).Value > 57)
                            {
                                BProfileData[10 + (256 * MainPage.Define.NowProfile)] = 3;
                            }
                            else
                            {
                                BProfileData[10 + (256 * MainPage.Define.NowProfile)] = 0;
                            }
                            T2XY.Text = XY.Content.ToString();
                            BProfileData[11 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                            BProfileData[12 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D3) == 1)//high
                        {
                            if (((Slider)sender).Value > 57)
                            {
                                BProfileData[13 + (256 * MainPage.Define.NowProfile)] = 3;
                            }
                            else
                            {
                                BProfileData[13 + (256 * MainPage.Define.NowProfile)] = 0;
                            }
                            T3XY.Text = XY.Content.ToString();
                            BProfileData[14 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                            BProfileData[15 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D4) == 1)//super
                        {
                            if (((Slider)sender).Value > 57)
                            {
                                BProfileData[16 + (256 * MainPage.Define.NowProfile)] = 3;
                            }
                            else
                            {
                                BProfileData[16 + (256 * MainPage.Define.NowProfile)] = 0;
                            }
                            T4XY.Text = XY.Content.ToString();
                            BProfileData[17 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                            BProfileData[18 + (256 * MainPage.Define.NowProfile)] = MainPage.Functions.A95_225PathDPIValue(((Slider)sender).Value);
                        }
                    }
                    
                }
                // Any slider change made while windowisactive is true counts as an edit.
                ApplyB.IsEnabled = true;
            }
        }

        /// <summary>
        /// Shared Checked handler for the polling and sensor radio buttons. It rebuilds byte 0 from
        /// the padded bit string according to the sender's name. Window.IsActive is false during
        /// construction, so the IsChecked assignments in initData do not write back.
        /// </summary>
        private void P125_Checked(object sender, RoutedEventArgs e)
        {
            if (IsActive == true)
            {
                string SenData = System.Convert.ToString(BProfileData[0 + (256 * MainPage.Define.NowProfile)], 2);
                if (SenData.Length < 8)
                {
                    int s = 0;
                    while (SenData.Length < 8)
                    {
                        SenData = "0" + SenData;
                        s = s + 1;
                    }
                }

                // Each polling button writes a one-hot low nibble and keeps the high nibble. P125
                // → 1000 (8), P250 → 0100 (4), P500 → 0010 (2), P1000 → 0001 (1), the same mapping
                // initData decodes.
                if (((RadioButton)sender).Name == "P125")
                {
                    BProfileData[0 + (256 * MainPage.Define.NowProfile)] = System.Convert.ToByte(SenData.Substring(0, 4) + "1000", 2);
                }
                else if (((RadioButton)sender).Name == "P250")
                {
                    BProfileData[0 + (256 * MainPage.Define.NowProfile)] = System.Convert.ToByte(SenData.Substring(0, 4) + "0100", 2);                
                }
                else if (((RadioButton)sender).Name == "P500")
                {
                    BProfileData[0 + (256 * MainPage.Define.NowProfile)] = System.Convert.ToByte(SenData.Substring(0, 4) + "0010", 2);
                }
                else if (((RadioButton)sender).Name == "P1000")
                {
                    BProfileData[0 + (256 * MainPage.Define.NowProfile)] = System.Convert.ToByte(SenData.Substring(0, 4) + "0001", 2);
                }
                else if (((RadioButton)sender).Name == "SON")
                {
                    // Sets position 3 (bit 4) and keeps the other seven bits. Example: 0x02
                    // becomes 0x12.
                    BProfileData[0 + (256 * MainPage.Define.NowProfile)] = System.Convert.ToByte(SenData.Substring(0, 3) + "1" + SenData.Substring(4, 4), 2);
                }
                else if (((RadioButton)sender).Name == "SOFF")
                {
                    // The sensor-off choice is written only after the modal warning returns true.
                    Warning.Warning Warningwindow = new Warning.Warning("Warning!", "Turning OFF the sensor will disable current mouse movement. Ensure you have another mouse before disabling.") { Owner = this };
                    Warningwindow.ShowDialog();
                    if (Warningwindow.DialogResult == true)
                    {
                        BProfileData[0 + (256 * MainPage.Define.NowProfile)] = System.Convert.ToByte(SenData.Substring(0, 3) + "0" + SenData.Substring(4, 4), 2);
                    }
                    else
                    {
                        // If the warning is declined, SON is checked again and byte 0 is left as
                        // it was.
                        SON.IsChecked = true;
                    }
                }

                // Apply is enabled even when SOFF was declined.
                ApplyB.IsEnabled = true;
            }
        }

        /// <summary>
        /// Stores the lift-off slider as 128 + value in byte 2. It is gated only on the working
        /// copy existing, so it also runs while initData is loading.
        /// </summary>
        private void LiftOFFSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (BProfileData != null)
            {
                // Rounds to a whole number; the reassignment raises this handler once more with an
                // unchanged value.
                LiftOFFSlider.Value = System.Convert.ToInt16(LiftOFFSlider.Value);
                // Example: slider 10 stores 138 (0x8A). The send paths transmit only the low hex
                // digit, A.
                BProfileData[2 + (256 * MainPage.Define.NowProfile)] = System.Convert.ToByte(128 + LiftOFFSlider.Value);
            }
            // Outside the null check, so any value change, including one during loading, marks the
            // profile edited.
            ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Marks the event handled for every key that is not a top-row or numeric-keypad digit.
        /// </summary>
        private void T1X_KeyDown(object sender, KeyEventArgs e)
        {
            if
                (
                e.Key != Key.D0 && e.Key != Key.D1 && e.Key != Key.D2 && e.Key != Key.D3 && e.Key != Key.D4 && e.Key != Key.D5 && e.Key != Key.D6 && e.Key != Key.D7 && e.Key != Key.D8 && e.Key != Key.D9 &&
                e.Key != Key.NumPad0 && e.Key != Key.NumPad1 && e.Key != Key.NumPad2 && e.Key != Key.NumPad3 && e.Key != Key.NumPad4 && e.Key != Key.NumPad5 && e.Key != Key.NumPad6 && e.Key != Key.NumPad7 && e.Key != Key.NumPad8 && e.Key != Key.NumPad9
                )
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Shared by the per-axis level text boxes. It cuts the text to 5 characters and caps it at
        /// 11000. Then, if windowisactive, it moves SenSliderX when the box name contains "X" and
        /// SenSliderY otherwise, always for the level that currently has z-index 1.
        /// </summary>
        private void T1X_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Rewriting Text raises this handler again with the shortened value.
            if (((TextBox)sender).Text.Length > 5)
            {
                ((TextBox)sender).Text = ((TextBox)sender).Text.Remove(5);
            }
            // Empty or non-numeric text makes Convert throw; the exception is swallowed and the
            // text is left as typed.
            try
            {
                if (System.Convert.ToInt32(((TextBox)sender).Text) > 11000)
                {
                    ((TextBox)sender).Text = "11000";
                }
            }
            catch (SystemException) { }
            
            // While the text is being set from code, windowisactive is false, so the sliders are
            // not moved.
            if (windowisactive == true)
            {
                if (((TextBox)sender).Name.Contains("X"))
                {
                    try
                    {
                        // Integer division by 100 drops the last two digits; "4567" moves the
                        // slider to 45. The slider change then rewrites this text as value × 100
                        // through SenSlider_ValueChanged.
                        SenSliderX.Value = System.Convert.ToInt32(((TextBox)sender).Text) / 100;
                    }
                    catch (SystemException) { }
                }
                else
                {
                    try
                    {
                        SenSliderY.Value = System.Convert.ToInt32(((TextBox)sender).Text) / 100;
                    }
                    catch (SystemException) { }
                }
            }
            ((TextBox)sender).Select(((TextBox)sender).Text.Length, 0);
        }
        /// <summary>
        /// Clicking a text box of a level that is not active switches to that level first, by
        /// calling the tab handler with the D1 grid as sender, and then returns focus to the box.
        /// Each of the four handlers below does the same for its own tab.
        /// </summary>
        private void T1X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(D1) == 0)
            {
                D1_MouseLeftButtonUp(D1, e);
                ((TextBox)sender).Focus();
            }
        }
        private void T2X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(D2) == 0)
            {
                D1_MouseLeftButtonUp(D2, e);
                ((TextBox)sender).Focus();
            }
        }
        private void T3X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(D3) == 0)
            {
                D1_MouseLeftButtonUp(D3, e);
                ((TextBox)sender).Focus();
            }
        }
        private void T4X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(D4) == 0)
            {
                D1_MouseLeftButtonUp(D4, e);
                ((TextBox)sender).Focus();
            }
        }
        /// <summary>
        /// Same trimming and clamping as T1X_TextChanged, but it drives the linked SenSlider.
        /// "11000" moves the slider to 110.
        /// </summary>
        private void T1XY_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (((TextBox)sender).Text.Length > 5)
            {
                ((TextBox)sender).Text = ((TextBox)sender).Text.Remove(5);
            }
            try
            {
                if (System.Convert.ToInt32(((TextBox)sender).Text) > 11000)
                {
                    ((TextBox)sender).Text = "11000";
                }
            }
            catch (SystemException) { }
            if (windowisactive == true)
            {
                try
                {
                    SenSlider.Value = System.Convert.ToInt32(((TextBox)sender).Text) / 100;
                }
                catch (SystemException) { }
            }
            ((TextBox)sender).Select(((TextBox)sender).Text.Length, 0);
        }

        /// <summary>
        /// Switches the active level to split X/Y mode. If windowisactive, both axis sliders copy
        /// the linked value, which writes that value into the X and Y bytes. Then the active
        /// level's axis boxes are shown and its combined box is hidden.
        /// </summary>
        private void LinkB2_Checked(object sender, RoutedEventArgs e)
        {
            SenSliderGrid.Visibility = Visibility.Visible;
            SenSlider.Visibility = Visibility.Hidden;
            XY.Visibility = Visibility.Hidden;

            if (windowisactive == true)
            {
                // SenSlider_ValueChanged sets each flag bit from its own axis value, so the flag
                // byte stays 3 or 0 until one axis is moved.
                SenSliderX.Value = SenSlider.Value;
                SenSliderY.Value = SenSlider.Value;
            }
            if (Panel.GetZIndex(D1) == 1)//low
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
            else if (Panel.GetZIndex(D2) == 1)//mid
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
            else if (Panel.GetZIndex(D3) == 1)//high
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
            else if (Panel.GetZIndex(D4) == 1)//super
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
            // Enabled unconditionally, so the forced toggles in UpdateDPIUIValue and
            // D1_MouseLeftButtonUp enable Apply too.
            ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Switches the active level to linked mode and copies the X slider into SenSlider, so the
        /// Y value is replaced by X. The combined box is then shown and the axis boxes hidden.
        /// </summary>
        private void LinkB2_Unchecked(object sender, RoutedEventArgs e)
        {
            SenSliderGrid.Visibility = Visibility.Hidden;
            SenSlider.Visibility = Visibility.Visible;
            XY.Visibility = Visibility.Visible;
            if (windowisactive == true)
            {
                // Assigning an equal value raises no ValueChanged. So when the values already
                // match, the slider is nudged one step and set back, and the handler still writes
                // both bytes and the 3-or-0 flag. At the minimum it nudges up, at the maximum
                // down, otherwise up.
                if (SenSlider.Value != SenSliderX.Value)
                {
                    SenSlider.Value = SenSliderX.Value;
                }
                else
                {
                    if(SenSlider.Value == SenSlider.Minimum)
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
            // Only the active level's boxes change; the other levels keep the layout set by
            // UpdateDPIUIValue.
            if (Panel.GetZIndex(D1) == 1)//low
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
            else if (Panel.GetZIndex(D2) == 1)//mid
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
            else if (Panel.GetZIndex(D3) == 1)//high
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
            else if (Panel.GetZIndex(D4) == 1)//super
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
            // Enabled even when windowisactive is false and the slider sync above was skipped.
            ApplyB.IsEnabled = true;
        }
        /// <summary>
        /// Stores the A slider as 128 + value in byte 1, the inverse of initData's decoding. It
        /// runs only while the window is the active window, so the assignment in initData does not
        /// write back.
        /// </summary>
        private void ASlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (IsActive == true)
            {

                ASlider.Value = Math.Round(ASlider.Value, 0);

                // Example: −3 stores 125 and +5 stores 133. Convert.ToByte throws for results
                // outside 0–255.
                BProfileData[1 + (256 * MainPage.Define.NowProfile)] = System.Convert.ToByte(128 + ASlider.Value);
                ApplyB.IsEnabled = true;
            }
            
        }

        /// <summary>
        /// Stores the B slider unchanged in byte 3, under the same IsActive gate as the A slider.
        /// </summary>
        private void BSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (IsActive == true)
            {
                // Rounds the value; the reassignment raises this handler once more with an
                // unchanged value.
                BSlider.Value = Math.Round(BSlider.Value, 0);

                BProfileData[3 + (256 * MainPage.Define.NowProfile)] = System.Convert.ToByte(BSlider.Value);
                ApplyB.IsEnabled = true;
            }
        }

        /// <summary>
        /// Sets full opacity on activation. If the window owns other windows, it does so only when
        /// the first owned window already has a dialog result, or when reading that result throws.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            if (OwnedWindows.Count > 0)
            {
                try
                {
                    if (OwnedWindows[0].DialogResult.HasValue == true)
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

        /// <summary>
        /// Leaves the press unhandled so the text box still processes it normally.
        /// </summary>
        private void T1X_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = false;
        }
    }
}
