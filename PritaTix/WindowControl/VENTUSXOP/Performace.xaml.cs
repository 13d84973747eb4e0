using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;
using PritaTix.Warning;
namespace PritaTix.WindowControl.VENTUSXOP
{
    ///<summary>
    /// Performace.xaml 的互動邏輯
    ///</summary>
    public partial class Performace : Window
    {
        /// <summary>
        /// Hands the children of MainG to MainPage.Functions.PathUIString; the constructor calls it
        /// right after InitializeComponent, when those children exist.
        /// </summary>
        private void PathUIString()
        {
            MainPage.Functions.PathUIString(MainG.Children);
        }
        /// <summary>
        /// Last mouse position relative to the window, kept up to date by Window_MouseMove and read
        /// by Window_MouseLeftButtonDown to decide whether a press may drag the window.
        /// </summary>
        private Point WindowMouseXY=new Point(0.0, 0.0);
        /// <summary>
        /// White brush passed to MainPage.LabelSet.BackGround by both ApplyB hover handlers.
        /// </summary>
        private System.Windows.Media.SolidColorBrush Color1 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        /// <summary>
        /// Working copy of the whole profile array. Every edit handler writes here, and after the
        /// copy in initData the window reads and writes only the 256 bytes of the current profile,
        /// at offsets 0 to 255 plus 256 * MainPage.Define.NowProfile.
        /// </summary>
        byte[] BProfileData;
        /// <summary>
        /// Baseline holding the bytes as loaded or as last sent by Apply. ApplyB_MouseLeftButtonUp
        /// sends only bytes that differ from it, and OK and Cancel also compare against it, so a
        /// byte that Apply already sent is sent again by either of them.
        /// </summary>
        byte[] BProfileRawData;
        /// <summary>
        /// Gate for the slider and text-box handlers. It is false while code resets controls, so
        /// LinkB2_Checked and LinkB2_Unchecked skip copying slider values and
        /// SenSlider_ValueChanged and the text handlers neither store bytes nor enable ApplyB. It
        /// starts false and Window_Loaded sets it true.
        /// </summary>
        private bool windowisactive;
        /// <summary>
        /// Data is copied into two new arrays rather than kept, so edits stay local until Apply or
        /// OK sends them. InitializeComponent has to run first because initData sets the controls
        /// it creates.
        /// </summary>
        public Performace(byte[] Data)
        {
            InitializeComponent();
            PathUIString();
            initData(Data);
        }

        private void SwitchDPI()
        {
            // sw dpi
            String str4 = Convert.ToString(BProfileData[6 + 256 * MainPage.Define.NowProfile], 2);
            // Convert.ToString(value, 2) drops leading zeros, so the string is padded to eight
            // characters to make each Substring position a fixed bit: 0x05 gives "101", padded to
            // "00000101". The same padding appears in every handler that splits a byte this way.
            if (str4.Length < 8)
            {
                int count4 = 0;
                while (str4.Length < 8)
                {
                    str4 = "0" + str4;
                    count4 += 1;
                }
            }
            // Characters 4 to 7 are the low nibble of byte 6; characters 0 to 3, used by the
            // second switch, are the high nibble.
            String str5 = str4.Substring(4, 4);
            // The low nibble picks which of D1 to D5 gets ZIndex 1. Example: byte 6 = 0x53 is 0101
            // 0011, so the nibble is 3 and D4 is raised; a nibble above 4 raises none and leaves
            // the ZIndex values as they were.
            switch (Convert.ToInt32(str5, 2))
            {
                case 0:
                    System.Windows.Controls.Panel.SetZIndex(D1, 1);
                    System.Windows.Controls.Panel.SetZIndex(D2, 0);
                    System.Windows.Controls.Panel.SetZIndex(D3, 0);
                    System.Windows.Controls.Panel.SetZIndex(D4, 0);
                    System.Windows.Controls.Panel.SetZIndex(D5, 0);
                    break;
                case 1:
                    System.Windows.Controls.Panel.SetZIndex(D1, 0);
                    System.Windows.Controls.Panel.SetZIndex(D2, 1);
                    System.Windows.Controls.Panel.SetZIndex(D3, 0);
                    System.Windows.Controls.Panel.SetZIndex(D5, 0);
                    System.Windows.Controls.Panel.SetZIndex(D4, 0);
                    break;
                case 2:
                    System.Windows.Controls.Panel.SetZIndex(D1, 0);
                    System.Windows.Controls.Panel.SetZIndex(D2, 0);
                    System.Windows.Controls.Panel.SetZIndex(D3, 1);
                    System.Windows.Controls.Panel.SetZIndex(D4, 0);
                    System.Windows.Controls.Panel.SetZIndex(D5, 0);
                    break;
                case 3:
                    System.Windows.Controls.Panel.SetZIndex(D1, 0);
                    System.Windows.Controls.Panel.SetZIndex(D2, 0);
                    System.Windows.Controls.Panel.SetZIndex(D3, 0);
                    System.Windows.Controls.Panel.SetZIndex(D4, 1);
                    System.Windows.Controls.Panel.SetZIndex(D5, 0);
                    break;
                case 4:
                    System.Windows.Controls.Panel.SetZIndex(D1, 0);
                    System.Windows.Controls.Panel.SetZIndex(D2, 0);
                    System.Windows.Controls.Panel.SetZIndex(D3, 0);
                    System.Windows.Controls.Panel.SetZIndex(D4, 0);
                    System.Windows.Controls.Panel.SetZIndex(D5, 1);
                    break;
            }
            // The high nibble 1 to 5 selects DLEVELS index 0 to 4, so 0x53 selects index 4; other
            // values leave the selection unchanged. A change of index raises
            // DLEVELS_SelectionChanged, which rewrites byte 6, calls UpdateDPIUIValue itself and
            // enables ApplyB, so the panel can be refreshed twice during one load.
            switch (Convert.ToInt32(str4.Substring(0,4),2))
            {
                case 1://dpi1
                    DLEVELS.SelectedIndex = 0;
                    break;
                case 2://dpi2
                    DLEVELS.SelectedIndex = 1;
                    break;
                case 3://dpi3
                    DLEVELS.SelectedIndex = 2;
                    break;
                case 4://dpi4
                    DLEVELS.SelectedIndex = 3;
                    break;
                case 5://dpi5
                    DLEVELS.SelectedIndex = 4;
                    break;


            }
            // The low nibble, as a number, tells UpdateDPIUIValue which byte pair to load into the
            // sliders. ZIndex is set above first because the slider handlers that run during that
            // load pick the bytes they write by ZIndex.
            UpdateDPIUIValue(Convert.ToByte(str5, 2));
        
        }
        /// <summary>
        /// Copies Data into both the working copy and the baseline, then decodes the current
        /// profile into the controls. WndProc calls it again to reload, which replaces both copies
        /// and drops any edits not yet applied.
        /// </summary>
        private void initData(byte[] Data)
        {
            // Both arrays get Data's full length, so every profile is held even though only the
            // current one is shown or sent.
            BProfileData = new byte[Data.Length];
            BProfileRawData = new byte[Data.Length];
            for (int a = 0; Data.Length > a; a++)
            {
                BProfileData[a] = Data[a];
                BProfileRawData[a] = Data[a];
            }

            // SwitchDPI runs first so that ZIndex and the DLEVELS selection are in place before
            // the other controls are filled.
            SwitchDPI();
            // Byte 0 holds the P125 to P1000 choice in its low four bits and the SON/SOFF choice
            // in the bit with value 0x10.
            string str = Convert.ToString(BProfileData[0 + 256 * MainPage.Define.NowProfile], 2);
            if (str.Length < 8)
            {
                int count = 0;
                while (str.Length < 8)
                {
                    str = "0" + str;
                    count += 1;
                }
            }
            // Only the one-bit values 1, 2, 4 and 8 check a button. For byte 0 = 0x11 the low
            // nibble is 0001, so P1000 is checked; any other nibble, such as 0000 or 0011, leaves
            // all four buttons as they were.
            switch (Convert.ToByte(str.Substring(4, 4),2))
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
            // Character 3 of the padded string is the 0x10 bit; 0x11 has it set, so SON is
            // checked, while 0x01 would check SOFF.
            if (str.Substring(3, 1) == "1")
            {
                SON.IsChecked = true;
            }
            else
            {
                SOFF.IsChecked = true;
            }
            // If reading byte 3 or assigning it to BSlider throws, the slider is set to 4 instead.
            try {
                BSlider.Value=(double)BProfileData[256*MainPage.Define.NowProfile+3];
            }catch (Exception)
            {
                BSlider.Value = 4;
            }

            // Byte 1 is read as two-state: exactly 128 shows as 1 and any other value as 0, the
            // same mapping ASlider_ValueChanged writes back.
            if (BProfileData[1 + 256 * MainPage.Define.NowProfile] == 128)
            { ASlider.Value = 1; }
            else
            { ASlider.Value = 0; }
            
            string Lift;
            Lift = String.Format("{0:X2}", BProfileData[2 + 256 * MainPage.Define.NowProfile]);

            Lift.Substring(1, 1);
            // Byte 2 maps to slider positions as 0 to 2, 2 to 0 and 3 to 1, the inverse of
            // LiftOFFSlider_ValueChanged. Any other value also shows as 2, and if the slider
            // handler then runs it stores 0x00 for that position.
            if (BProfileData[2 + 256 * MainPage.Define.NowProfile] == 0)
            {
                LiftOFFSlider.Value = 2;
            }
            else if (BProfileData[2 + 256 * MainPage.Define.NowProfile] == 2)
            {
                LiftOFFSlider.Value = 0;
            }
            else if (BProfileData[2 + 256 * MainPage.Define.NowProfile] == 3)
            {
                LiftOFFSlider.Value = 1;
            }
            else
            {
                LiftOFFSlider.Value = 2;
            }

        }

        /// <summary>
        /// Lays out the five byte pairs 7/8, 9/10, 11/12, 13/14 and 15/16, each an odd Y byte and
        /// an even X byte, then loads pair c (0 to 4) into the sliders. A pair with equal bytes is
        /// shown in one combined box such as T1XY, an unequal pair in separate X and Y boxes with
        /// their LT labels. Display text is (byte + 1) * 100. A c outside 0 to 4 updates the boxes
        /// but no slider.
        /// </summary>
        private void UpdateDPIUIValue(int c)
        {
            // Cleared so that the LinkB2 toggles below run only their layout code, without copying
            // slider values into bytes. Each branch sets it true again just before assigning the
            // slider values that should be stored.
            windowisactive = false;
            var brush = LinkB2.Background as System.Windows.Media.ImageBrush;
            String oldlink = brush.ImageSource.ToString();

            //dpi area
            if (BProfileData[(7 + 256 * MainPage.Define.NowProfile)] == BProfileData[(8 + 256 * MainPage.Define.NowProfile)])
            {
                // Equal Y and X bytes mean both axes share one value, so the separate boxes and
                // their labels are hidden and disabled and only the combined box stays visible and
                // enabled.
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
            // Same equal-pair test and layout for bytes 9 and 10 and the T2 boxes.
            if (BProfileData[(9 + 256 * MainPage.Define.NowProfile)] == BProfileData[(10 + 256 * MainPage.Define.NowProfile)])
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
            // Same test for bytes 11 and 12 and the T3 boxes.
            if (BProfileData[(11 + 256 * MainPage.Define.NowProfile)] == BProfileData[(12 + 256 * MainPage.Define.NowProfile)])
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
            // Same test for bytes 13 and 14 and the T4 boxes.
            if (BProfileData[(13 + 256 * MainPage.Define.NowProfile)] == BProfileData[(14 + 256 * MainPage.Define.NowProfile)])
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
            // Same test for bytes 15 and 16 and the T5 boxes.
            if (BProfileData[(15 + 256 * MainPage.Define.NowProfile)] == BProfileData[(16 + 256 * MainPage.Define.NowProfile)])
            {
                T5X.Visibility = Visibility.Hidden;
                T5Y.Visibility = Visibility.Hidden;
                LT5X.Visibility = Visibility.Hidden;
                LT5Y.Visibility = Visibility.Hidden;
                T5X.IsEnabled = false;
                T5Y.IsEnabled = false;
                LT5X.IsEnabled = false;
                LT5Y.IsEnabled = false;
                T5XY.Visibility = Visibility.Visible;
                T5XY.IsEnabled = true;
            }
            else
            {
                T5X.Visibility = Visibility.Visible;
                T5Y.Visibility = Visibility.Visible;
                LT5X.Visibility = Visibility.Visible;
                LT5Y.Visibility = Visibility.Visible;
                T5X.IsEnabled = true;
                T5Y.IsEnabled = true;
                LT5X.IsEnabled = true;
                LT5Y.IsEnabled = true;
                T5XY.Visibility = Visibility.Hidden;
                T5XY.IsEnabled = false;
            }
            // Example: byte 7 = 15 and byte 8 = 31 give T1Y "1600" and T1X "3200". The combined
            // box always takes the Y byte, which equals the X byte whenever that box is the one
            // shown.
            T1Y.Text = ((BProfileData[(7 + 256 * MainPage.Define.NowProfile)] + 1) * 100).ToString();
            T1X.Text = ((BProfileData[(8 + 256 * MainPage.Define.NowProfile)] + 1) * 100).ToString();
            T1XY.Text = ((BProfileData[(7 + 256 * MainPage.Define.NowProfile)] + 1) * 100).ToString();
            T2Y.Text = ((BProfileData[(9 + 256 * MainPage.Define.NowProfile)] + 1) * 100).ToString();
            T2X.Text = ((BProfileData[(10 + 256 * MainPage.Define.NowProfile)] + 1) * 100).ToString();
            T2XY.Text = ((BProfileData[(9 + 256 * MainPage.Define.NowProfile)] + 1) * 100).ToString();
            T3Y.Text = ((BProfileData[(11 + 256 * MainPage.Define.NowProfile)] + 1) * 100).ToString();
            T3X.Text = ((BProfileData[(12 + 256 * MainPage.Define.NowProfile)] + 1) * 100).ToString();
            T3XY.Text = ((BProfileData[(11 + 256 * MainPage.Define.NowProfile)] + 1) * 100).ToString();
            T4Y.Text = ((BProfileData[(13 + 256 * MainPage.Define.NowProfile)] + 1) * 100).ToString();
            T4X.Text = ((BProfileData[(14 + 256 * MainPage.Define.NowProfile)] + 1) * 100).ToString();
            T4XY.Text = ((BProfileData[(13 + 256 * MainPage.Define.NowProfile)] + 1) * 100).ToString();
            T5Y.Text = ((BProfileData[(15 + 256 * MainPage.Define.NowProfile)] + 1) * 100).ToString();
            T5X.Text = ((BProfileData[(16 + 256 * MainPage.Define.NowProfile)] + 1) * 100).ToString();
            T5XY.Text = ((BProfileData[(15 + 256 * MainPage.Define.NowProfile)] + 1) * 100).ToString();
            // c uses the same numbering as the low nibble of byte 6, so 0 loads pair 7/8 and 4
            // loads pair 15/16.
            switch (c)
            {
                case 0:
                     if (BProfileData[(7 + 256 * MainPage.Define.NowProfile)] == BProfileData[(8 + 256 * MainPage.Define.NowProfile)])
                     {
                         // Setting true then false always raises LinkB2_Unchecked, even if the
                         // button was already unchecked, because Checked and Unchecked fire only
                         // on a change. With windowisactive false that handler only switches to
                         // the single slider and the combined box of the raised pair.
                         LinkB2.IsChecked = true;
                         LinkB2.IsChecked = false;
                         windowisactive = true;
                         // Assigning SenSlider now, with windowisactive true, runs
                         // SenSlider_ValueChanged, which writes the value into both bytes of the
                         // pair raised by ZIndex and updates its label; if the slider already
                         // holds that value no event fires.
                         SenSlider.Value = BProfileData[(8 + 256 * MainPage.Define.NowProfile)];
                     }
                     else
                     {
                         SenSliderGrid.Visibility = Visibility.Visible;
                         SenSlider.Visibility = Visibility.Hidden;
                         XY.Visibility = Visibility.Hidden;
                         LinkB2.IsChecked = false;
                         // The false-then-true order forces LinkB2_Checked to run, so the separate
                         // sliders and boxes are shown; the visibility lines above set the same
                         // slider layout that handler sets.
                         LinkB2.IsChecked = true;
                         windowisactive = true;
                         // Each assignment stores its own byte through SenSlider_ValueChanged:
                         // SenSliderY the odd byte of the pair, SenSliderX the even one.
                         SenSliderY.Value =  BProfileData[(7 + 256 * MainPage.Define.NowProfile)];
                         SenSliderX.Value =  BProfileData[(8 + 256 * MainPage.Define.NowProfile)];
                     }
                    break;
                // Cases 1 to 4 repeat case 0 for the pairs 9/10, 11/12, 13/14 and 15/16.
                case 1://dpi2
                    if (BProfileData[(9 + 256 * MainPage.Define.NowProfile)] == BProfileData[(10 + 256 * MainPage.Define.NowProfile)])
                    {
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;
                        windowisactive = true;
                        SenSlider.Value = BProfileData[(10 + 256 * MainPage.Define.NowProfile)];
                    }
                    else
                    {
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;
                        windowisactive = true;
                        SenSliderY.Value =  BProfileData[(9 + 256 * MainPage.Define.NowProfile)];
                        SenSliderX.Value = BProfileData[(10 + 256 * MainPage.Define.NowProfile)];
                    }
                    break;
                case 2://dpi3
                    if (BProfileData[(11 + 256 * MainPage.Define.NowProfile)] == BProfileData[(12 + 256 * MainPage.Define.NowProfile)])
                    {
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;
                        windowisactive = true;
                        SenSlider.Value = BProfileData[(12 + 256 * MainPage.Define.NowProfile)];
                    }
                    else
                    {
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;
                        windowisactive = true;
                        SenSliderY.Value =  BProfileData[(11 + 256 * MainPage.Define.NowProfile)];
                        SenSliderX.Value =  BProfileData[(12 + 256 * MainPage.Define.NowProfile)];
                    }
                     break;
                case 3://dpi4
                    if (BProfileData[(13 + 256 * MainPage.Define.NowProfile)] == BProfileData[(14 + 256 * MainPage.Define.NowProfile)])
                    {
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;
                        windowisactive = true;
                        SenSlider.Value = BProfileData[(14 + 256 * MainPage.Define.NowProfile)];
                    }
                    else
                    {
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;
                        windowisactive = true;
                        SenSliderY.Value =  BProfileData[(13 + 256 * MainPage.Define.NowProfile)];
                        SenSliderX.Value = BProfileData[(14 + 256 * MainPage.Define.NowProfile)];
                    }
                     break;
                case 4://dpi5
                    if (BProfileData[(15 + 256 * MainPage.Define.NowProfile)] == BProfileData[(16 + 256 * MainPage.Define.NowProfile)])
                    {
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;
                        windowisactive = true;
                        SenSlider.Value = BProfileData[(16 + 256 * MainPage.Define.NowProfile)];
                    }
                    else
                    {
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;
                        windowisactive = true;
                        SenSliderY.Value =  BProfileData[(15 + 256 * MainPage.Define.NowProfile)];
                        SenSliderX.Value =  BProfileData[(16 + 256 * MainPage.Define.NowProfile)];
                    }
                    break;
            }
        }

        /// <summary>
        /// Hook on the window's message loop, added in Window_Loaded. A message with the value
        /// 0x00FF whose wParam is 0xA203 or 0xA303 reloads the whole panel from
        /// EEPROM.EEPROMAddress.ProfileData, replacing both the working copy and the baseline.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            const int WM_NEW_NOTIFICATION = 0x00FF;
            if (Msg == WM_NEW_NOTIFICATION)
            {
                int wvalue = (int)wParam;
                // The wParam is compared as a plain int; any other wParam leaves the panel as it
                // is.
                if (wvalue == 0xA203|| wvalue == 0xA303)
                {
                    // Cursor is set to Wait for the duration of initData and put back to null
                    // afterwards, so the window returns to its inherited cursor.
                    this.Cursor = System.Windows.Input.Cursors.Wait;
                    initData(EEPROM.EEPROMAddress.ProfileData);
                    this.Cursor = null;
                }
            }

            // handled is left false, so every message, including the reload one, still goes on to
            // the window's normal processing.
            return IntPtr.Zero;
        } 
        
        /// <summary>
        /// The hook is attached here rather than in the constructor because WindowInteropHelper
        /// only has a window handle once the window has been created.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // HwndSource.FromHwnd finds the source for this window's handle, and AddHook puts
            // WndProc in its message chain.
            HwndSource src = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            src.AddHook(new HwndSourceHook(WndProc));
            windowisactive = true;
            // Disabled last because the control setup done in the constructor can fire edit
            // handlers, such as LiftOFFSlider_ValueChanged, that enable it.
            ApplyB.IsEnabled = false;
        }

        /// <summary>
        /// Dragging starts only when the last recorded position lies in the strip with X below 545
        /// and Y below 33. DragMove throws InvalidOperationException if the left button is not down
        /// when it runs, and that case is ignored.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (WindowMouseXY.X < 545 && WindowMouseXY.Y < 33)
                {
                    DragMove();
                }
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void Window_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Positions are relative to the window, so the drag strip in
            // Window_MouseLeftButtonDown does not depend on where the window sits on screen.
            WindowMouseXY = e.GetPosition(this);
        }

        /// <summary>
        /// Shows the ON image on ApplyB while the pointer is over it; sender must be a Label
        /// because of the cast.
        /// </summary>
        private void ApplyB_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround(((System.Windows.Controls.Label)sender), new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png"), Color1);
        }

        /// <summary>
        /// Puts the OFF image back when the pointer leaves.
        /// </summary>
        private void ApplyB_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround(((System.Windows.Controls.Label)sender), new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png"), Color1);
        }

        /// <summary>
        /// Marks the press on ApplyB handled so it does not go on routing as an unhandled press.
        /// </summary>
        private void ApplyB_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Apply may already have changed the device. So every byte whose working copy or Apply
        /// baseline differs from the stored profile is restored in the working copy and sent again,
        /// one byte per report, with its offset a (0 to 255) within the profile. The stored copy is
        /// not changed.
        /// </summary>
        private void CancelB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            for (int a = 0; 256 > a; a++)
            {
                // Example: if the store holds 0x02 at offset 2 while Apply has already sent 0x03,
                // the working byte goes back to 0x02 and 0x02 is sent; the baseline itself stays
                // at 0x03.
                if (BProfileData[a + 256 * MainPage.Define.NowProfile] != EEPROM.EEPROMAddress.ProfileData[a + 256 * MainPage.Define.NowProfile] || BProfileRawData[a + 256 * MainPage.Define.NowProfile] != EEPROM.EEPROMAddress.ProfileData[a + 256 * MainPage.Define.NowProfile])
                {
                    BProfileData[a + 256 * MainPage.Define.NowProfile] = EEPROM.EEPROMAddress.ProfileData[a + 256 * MainPage.Define.NowProfile];
                    // Each report is six bytes: index 4 carries the offset a within the profile
                    // and index 5 the byte value. The other bytes and the argument 9 are the same
                    // in every per-byte send in this window, so only the offset and value change.
                    MainPage.Functions.SetFeature(new byte[] { 0, 196, 15, 0, (byte)(a), BProfileData[a + 256 * MainPage.Define.NowProfile] }, MainPage.Define.MouseDevice, 9);
                }

            }

            // The closing report carries the low hex digit of byte 2: 0x03 formats as "03",
            // Substring(1, 1) is "3" and parses back to 3. For the values 0, 2 and 3 that
            // LiftOFFSlider_ValueChanged writes, this digit equals the byte.
            MainPage.Functions.SetFeature(new byte[] { 0, 197, 0, 99, Convert.ToByte(String.Format("{0:X2}",BProfileData[2 +256*MainPage.Define.NowProfile]).Substring(1,1),16)}, MainPage.Define.MouseDevice, 9);
            // Setting DialogResult closes a window opened with ShowDialog; false tells the caller
            // nothing was committed.
            DialogResult = false;
        }

        /// <summary>
        /// Compares against the stored copy and the Apply baseline. Bytes already sent by
        /// Apply are therefore sent again, and all changes are committed to the store.
        /// </summary>
        private void OKB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Example: a byte edited, applied and then set back to its stored value is still sent,
            // because the baseline then differs from the working copy and the device holds the
            // applied value.
            for (int a = 0; 256 > a; a++)
            {
                if (BProfileData[a + 256 * MainPage.Define.NowProfile] != EEPROM.EEPROMAddress.ProfileData[a + 256 * MainPage.Define.NowProfile] || BProfileRawData[a + 256 * MainPage.Define.NowProfile] != BProfileData[a + 256 * MainPage.Define.NowProfile])
                {
                    EEPROM.EEPROMAddress.ProfileData[a + 256 * MainPage.Define.NowProfile] = BProfileData[a + 256 * MainPage.Define.NowProfile];
                    MainPage.Functions.SetFeature(new byte[] { 0, 196, 15, 0, (byte)(a), BProfileData[a + 256 * MainPage.Define.NowProfile] }, MainPage.Define.MouseDevice, 9);
                }
            }
            // Same closing report as Apply and Cancel, built from the committed byte 2.
            MainPage.Functions.SetFeature(new byte[] { 0, 197, 0, 99, Convert.ToByte(String.Format("{0:X2}", BProfileData[2 + 256 * MainPage.Define.NowProfile]).Substring(1, 1), 16) }, MainPage.Define.MouseDevice, 9);
            // true tells the caller that the profile was committed to
            // EEPROM.EEPROMAddress.ProfileData.
            DialogResult = true;

        }

        /// <summary>
        /// Sends only bytes that differ from the baseline and moves the baseline along with them,
        /// so a second press with no edits in between sends nothing but the closing report. The
        /// store is not touched; OK commits and Cancel rolls back.
        /// </summary>
        private void ApplyB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            for (int a = 0; 256 > a; a++)
            {
                // Only the working copy and the baseline are compared here, not the store.
                if (BProfileData[a+256*MainPage.Define.NowProfile] != BProfileRawData[a+256*MainPage.Define.NowProfile])
                {
                    BProfileRawData[a+256*MainPage.Define.NowProfile] = BProfileData[a+256*MainPage.Define.NowProfile];
                    MainPage.Functions.SetFeature(new byte[] { 0, 196, 15, 0, (byte)(a), BProfileData[a + 256 * MainPage.Define.NowProfile] }, MainPage.Define.MouseDevice, 9);
                }
            }
            // The closing report goes out on every Apply, even when no byte differed.
            MainPage.Functions.SetFeature(new byte[] { 0, 197, 0, 99, Convert.ToByte(String.Format("{0:X2}", BProfileData[2 + 256 * MainPage.Define.NowProfile]).Substring(1, 1), 16) }, MainPage.Define.MouseDevice, 9);
            // Stays disabled until an edit handler enables it again.
            ApplyB.IsEnabled = false;
        }
        
        /// <summary>
        /// Rewrites the high nibble of byte 6 to SelectedIndex + 1 and shows that many of D1 to D5.
        /// The low nibble is kept unless it points past the new last entry, in which case it is
        /// clamped to that entry and that entry gets ZIndex 1.
        /// </summary>
        private void DLEVELS_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            string strDPI = Convert.ToString(BProfileData[256 * MainPage.Define.NowProfile + 6], 2);
            if (strDPI.Length < 8)
            {
                int count4 = 0;
                while (strDPI.Length < 8)
                {
                    strDPI = "0" + strDPI;
                    count4 += 1;
                }
            }
            // Low nibble of byte 6 as currently stored, compared below against the newly chosen
            // index.
            String str5 = strDPI.Substring(4, 4);
            switch (DLEVELS.SelectedIndex)
            {
                case 0:
                    // Example: byte 6 = 0x53 has low nibble 3. Choosing index 2 finds 3 > 2,
                    // raises D3 and sets the nibble to 0010, so the byte becomes 0011 0010 = 0x32.
                    // Choosing index 4 keeps the nibble and gives 0x53 again.
                    if (Convert.ToInt16(str5, 2) > 0)
                    {
                        System.Windows.Controls.Panel.SetZIndex(D1, 1);
                        System.Windows.Controls.Panel.SetZIndex(D2, 0);
                        System.Windows.Controls.Panel.SetZIndex(D3, 0);
                        System.Windows.Controls.Panel.SetZIndex(D4, 0);
                        System.Windows.Controls.Panel.SetZIndex(D5, 0);
                        str5 = "0000";
                    }
                    // The prefix is the count, 1 to 5, the same nibble SwitchDPI maps back to
                    // DLEVELS.SelectedIndex.
                    strDPI =  "0001" +  str5;
                    BProfileData[256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(strDPI,2);
                    // Visibility follows the count: index 0 leaves only D1 visible and index 4
                    // shows all five.
                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Hidden;
                    D3.Visibility = Visibility.Hidden;
                    D4.Visibility = Visibility.Hidden;
                    D5.Visibility = Visibility.Hidden;
                    break;
                case 1:
                    if (Convert.ToInt16(str5, 2) > 1)
                    {
                        System.Windows.Controls.Panel.SetZIndex(D1, 0);
                        System.Windows.Controls.Panel.SetZIndex(D2, 1);
                        System.Windows.Controls.Panel.SetZIndex(D3, 0);
                        System.Windows.Controls.Panel.SetZIndex(D4, 0);
                        System.Windows.Controls.Panel.SetZIndex(D5, 0);
                        str5 = "0001";
                    }
                     // Index 1 writes the count 0010 and clamps any nibble above 1 to 0001, as in
                     // case 0.
                     strDPI=  "0010" + str5;
                    BProfileData[256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(strDPI, 2);
                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Visible;
                    D3.Visibility = Visibility.Hidden;
                    D4.Visibility = Visibility.Hidden;
                    D5.Visibility = Visibility.Hidden;
                    break;
                case 2:
                    if (Convert.ToInt16(str5, 2) > 2)
                    {
                        System.Windows.Controls.Panel.SetZIndex(D1, 0);
                        System.Windows.Controls.Panel.SetZIndex(D2, 0);
                        System.Windows.Controls.Panel.SetZIndex(D3, 1);
                        System.Windows.Controls.Panel.SetZIndex(D4, 0);
                        System.Windows.Controls.Panel.SetZIndex(D5, 0);
                        str5 = "0010";
                    }
                    strDPI = "0011" + str5;
                    BProfileData[256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(strDPI, 2);
                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Visible;
                    D3.Visibility = Visibility.Visible;
                    D4.Visibility = Visibility.Hidden;
                    D5.Visibility = Visibility.Hidden;
                    break;
                case 3:
                    if (Convert.ToInt16(str5, 2) > 3)
                    {
                        System.Windows.Controls.Panel.SetZIndex(D1, 0);
                        System.Windows.Controls.Panel.SetZIndex(D2, 0);
                        System.Windows.Controls.Panel.SetZIndex(D3, 0);
                        System.Windows.Controls.Panel.SetZIndex(D4, 1);
                        System.Windows.Controls.Panel.SetZIndex(D5, 0);
                        str5 = "0011";
                    }
                    strDPI = "0100" + str5;
                    BProfileData[256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(strDPI, 2);
                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Visible;
                    D3.Visibility = Visibility.Visible;
                    D4.Visibility = Visibility.Visible;
                    D5.Visibility = Visibility.Hidden;
                    break;
                case 4:
                    if (Convert.ToInt16(str5, 2) > 4)
                    {
                        System.Windows.Controls.Panel.SetZIndex(D1, 0);
                        System.Windows.Controls.Panel.SetZIndex(D2, 0);
                        System.Windows.Controls.Panel.SetZIndex(D3, 0);
                        System.Windows.Controls.Panel.SetZIndex(D4, 0);
                        System.Windows.Controls.Panel.SetZIndex(D5, 1);
                        str5 = "0100";
                    }
                    strDPI = "0101"+str5;
                    BProfileData[256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(strDPI, 2);
                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Visible;
                    D3.Visibility = Visibility.Visible;
                    D4.Visibility = Visibility.Visible;
                    D5.Visibility = Visibility.Visible;
                    break;
            }
            // Reloads the sliders and boxes for the low nibble kept or clamped above.
            UpdateDPIUIValue(Convert.ToByte(str5, 2));
            ApplyB.IsEnabled = true;

        }

        /// <summary>
        /// Marks the press handled so it does not route further; the button-up handler does the
        /// work.
        /// </summary>
        private void D1_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// Shared by D1 to D5 and called directly by the text boxes' preview handlers; the sender's
        /// Name decides the entry. It writes the entry number 0 to 4 into the low three bits of
        /// byte 6, gives that entry ZIndex 1 and loads its byte pair into the sliders the same way
        /// UpdateDPIUIValue does.
        /// </summary>
        private void D1_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Cleared for the LinkB2 toggles below, for the same reason as in UpdateDPIUIValue.
            windowisactive = false;
            var brush = LinkB2.Background as System.Windows.Media.ImageBrush;
            String oldlink = brush.ImageSource.ToString();

            string strDPI = Convert.ToString(BProfileData[256 * MainPage.Define.NowProfile + 6], 2);
            if (strDPI.Length < 8)
            {
                int count4 = 0;
                while (strDPI.Length < 8)
                {
                    strDPI = "0" + strDPI;
                    count4 += 1;
                }
            }

            // The cast requires a Grid sender; a Name other than D1 to D5 changes nothing but
            // still enables ApplyB.
            if (((System.Windows.Controls.Grid)sender).Name == "D1")
            {
                // Example: byte 6 = 0x53 is 01010011; the first five characters "01010" are kept
                // and "000" appended, storing 0x50. Clicking D2 instead appends "001" and stores
                // 0x51.
                BProfileData[256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(strDPI.Substring(0, 5) + "000", 2);
                System.Windows.Controls.Panel.SetZIndex(D1, 1);
                System.Windows.Controls.Panel.SetZIndex(D2, 0);
                System.Windows.Controls.Panel.SetZIndex(D3, 0);
                System.Windows.Controls.Panel.SetZIndex(D4, 0);
                System.Windows.Controls.Panel.SetZIndex(D5, 0);
                // Same equal-pair test and toggle order as UpdateDPIUIValue, here for bytes 7 and
                // 8.
                if (BProfileData[7 + 256 * MainPage.Define.NowProfile] == BProfileData[8 + 256 * MainPage.Define.NowProfile])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = BProfileData[7 + 256 * MainPage.Define.NowProfile];

                }
                else
                {

                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderY.Value = BProfileData[7 + 256 * MainPage.Define.NowProfile];
                    SenSliderX.Value = BProfileData[8 + 256 * MainPage.Define.NowProfile];
                }
            }
            else if (((System.Windows.Controls.Grid)sender).Name== "D2")
            {
                // D2 writes entry number 1 into the low three bits and loads bytes 9 and 10.
                BProfileData[256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(strDPI.Substring(0, 5) + "001", 2);
                System.Windows.Controls.Panel.SetZIndex(D1, 0);
                System.Windows.Controls.Panel.SetZIndex(D2, 1);
                System.Windows.Controls.Panel.SetZIndex(D3, 0);
                System.Windows.Controls.Panel.SetZIndex(D4, 0);
                System.Windows.Controls.Panel.SetZIndex(D5, 0);
                if (BProfileData[9 + 256 * MainPage.Define.NowProfile] == BProfileData[10 + 256 * MainPage.Define.NowProfile])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = BProfileData[(9 + 256 * MainPage.Define.NowProfile)];
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderY.Value = BProfileData[(9 + 256 * MainPage.Define.NowProfile)];
                    SenSliderX.Value = BProfileData[(10 + 256 * MainPage.Define.NowProfile)];
                }
            }
            else if (((System.Windows.Controls.Grid)sender).Name== "D3")
            {
                BProfileData[256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(strDPI.Substring(0, 5) + "010", 2);
                System.Windows.Controls.Panel.SetZIndex(D1, 0);
                System.Windows.Controls.Panel.SetZIndex(D2, 0);
                System.Windows.Controls.Panel.SetZIndex(D3, 1);
                System.Windows.Controls.Panel.SetZIndex(D4, 0);
                System.Windows.Controls.Panel.SetZIndex(D5, 0);
                if (BProfileData[(11 + 256 * MainPage.Define.NowProfile)] == BProfileData[(12 + 256 * MainPage.Define.NowProfile)])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = BProfileData[(11 + 256 * MainPage.Define.NowProfile)];
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderY.Value = BProfileData[(11 + 256 * MainPage.Define.NowProfile)];
                    SenSliderX.Value = BProfileData[(12 + 256 * MainPage.Define.NowProfile)];
                }
            }
            else if (((System.Windows.Controls.Grid)sender).Name== "D4")
            {
                BProfileData[256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(strDPI.Substring(0, 5) + "011", 2);
                System.Windows.Controls.Panel.SetZIndex(D1, 0);
                System.Windows.Controls.Panel.SetZIndex(D2, 0);
                System.Windows.Controls.Panel.SetZIndex(D3, 0);
                System.Windows.Controls.Panel.SetZIndex(D4, 1);
                System.Windows.Controls.Panel.SetZIndex(D5, 0);
                if (BProfileData[(13 + 256 * MainPage.Define.NowProfile)] == BProfileData[(14 + 256 * MainPage.Define.NowProfile)])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = BProfileData[(13 + 256 * MainPage.Define.NowProfile)];
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderY.Value =  BProfileData[(13 + 256 * MainPage.Define.NowProfile)];
                    SenSliderX.Value = BProfileData[(14 + 256 * MainPage.Define.NowProfile)];
                }
            }
            else if (((System.Windows.Controls.Grid)sender).Name== "D5")
            {
                BProfileData[256 * MainPage.Define.NowProfile + 6] = Convert.ToByte(strDPI.Substring(0, 5) + "100", 2);
                System.Windows.Controls.Panel.SetZIndex(D1, 0);
                System.Windows.Controls.Panel.SetZIndex(D2, 0);
                System.Windows.Controls.Panel.SetZIndex(D3, 0);
                System.Windows.Controls.Panel.SetZIndex(D4, 0);
                System.Windows.Controls.Panel.SetZIndex(D5, 1);
                if (BProfileData[(15 + 256 * MainPage.Define.NowProfile)] == BProfileData[(16 + 256 * MainPage.Define.NowProfile)])
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = BProfileData[(15 + 256 * MainPage.Define.NowProfile)];
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderY.Value =  BProfileData[(15 + 256 * MainPage.Define.NowProfile)];
                    SenSliderX.Value =  BProfileData[(16 + 256 * MainPage.Define.NowProfile)];
                }

            }
            // Enabled even when the click reselects the entry already raised, since byte 6 was
            // rewritten either way.
            ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Shared by SenSliderX, SenSliderY and SenSlider; each writes bytes of the pair whose
        /// entry has ZIndex 1, checked in order D1 to D5. SenSliderX writes the even byte,
        /// SenSliderY the odd one and SenSlider both, and each also moves its label and updates the
        /// matching text box.
        /// </summary>
        private void SenSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Ignored while windowisactive is false, so control resets made by code neither store
            // bytes nor enable ApplyB.
            if (windowisactive)
            {
                // X, Y and XY are checked for null so the handler does nothing with them before
                // those named elements are assigned. The value is then rounded with
                // Convert.ToInt32, halves to even, and written back; if that changes it, the
                // handler re-enters once with a whole value and goes no further.
                if (this.X != null && this.Y != null && this.XY != null)
                {
                    ((System.Windows.Controls.Slider)sender).Value = Convert.ToInt32(((System.Windows.Controls.Slider)sender).Value);
                    Byte value = (Byte)((System.Windows.Controls.Slider)sender).Value;
                    // The slider's Name picks the branch; a Slider with any other name only
                    // enables ApplyB.
                    if (((System.Windows.Controls.Slider)sender).Name== "SenSliderX")
                    {
                     
                         // Label offset follows the value: 15 gives 11 + 14 * 2.75 = 49.5.
                         X.Margin = new Thickness(11 + (((System.Windows.Controls.Slider)sender).Value - 1) * 2.75, 4, 0, 0);
                     
                     // Shown value is (value + 1) * 100, so 15 shows 1600, the same formula the
                     // text boxes use.
                     X.Content = (value + 1) * 100;
                    // If none of D1 to D5 has ZIndex 1, the label moves but no byte is written.
                    if (System.Windows.Controls.Panel.GetZIndex(D1)==1)
                    {
                        BProfileData[8 + 256 * MainPage.Define.NowProfile] = value;
                        T1X.Text = X.Content.ToString();
                    }
                    else if (System.Windows.Controls.Panel.GetZIndex(D2)==1)
                    {
                        BProfileData[10 + 256 * MainPage.Define.NowProfile] = value;
                        T2X.Text = X.Content.ToString();
                    }
                    else if (System.Windows.Controls.Panel.GetZIndex(D3) == 1)
                    {
                        BProfileData[12 + 256 * MainPage.Define.NowProfile] = value;
                        T3X.Text = X.Content.ToString();
                    }
                    else if (System.Windows.Controls.Panel.GetZIndex(D4) == 1)
                    {
                        BProfileData[14 + 256 * MainPage.Define.NowProfile] = value;
                        T4X.Text = X.Content.ToString();
                    }
                    else if (System.Windows.Controls.Panel.GetZIndex(D5) == 1)
                    {
                        BProfileData[16 + 256 * MainPage.Define.NowProfile] = value;
                        T5X.Text = X.Content.ToString();
                    }
                    }
                    else if (((System.Windows.Controls.Slider)sender).Name == "SenSliderY")
                    {


                        // Same as the X branch, but the label sits at top 33 and the odd byte of
                        // the pair is written.
                        Y.Margin = new Thickness(11 + (((System.Windows.Controls.Slider)sender).Value - 1) * 2.75, 33, 0, 0);
                       
                        Y.Content = (value + 1) * 100;
                        if (System.Windows.Controls.Panel.GetZIndex(D1) == 1)
                        {
                            T1Y.Text = Y.Content.ToString();
                            BProfileData[7 + 256 * MainPage.Define.NowProfile] = value;
                        }
                        else if (System.Windows.Controls.Panel.GetZIndex(D2) == 1)
                        {
                            BProfileData[9 + 256 * MainPage.Define.NowProfile] = value;
                            T2Y.Text = Y.Content.ToString();
                        }
                        else if (System.Windows.Controls.Panel.GetZIndex(D3) == 1)
                        {
                            BProfileData[11 + 256 * MainPage.Define.NowProfile] = value;
                            T3Y.Text = Y.Content.ToString();
                        }
                        else if (System.Windows.Controls.Panel.GetZIndex(D4) == 1)
                        {
                            BProfileData[13 + 256 * MainPage.Define.NowProfile] = value;
                            T4Y.Text = Y.Content.ToString();
                        }
                        else if (System.Windows.Controls.Panel.GetZIndex(D5) == 1)
                        {
                            BProfileData[15 + 256 * MainPage.Define.NowProfile] = value;
                            T5Y.Text = Y.Content.ToString();
                        }
                    }
                    else if (((System.Windows.Controls.Slider)sender).Name == "SenSlider")
                    {

                        // The single slider writes one value into both bytes, which keeps the pair
                        // equal and so keeps the combined box the one shown after a reload; 15
                        // places XY at 80 + 14 * 2.75 = 118.5.
                        XY.Margin = new Thickness(80 + (((System.Windows.Controls.Slider)sender).Value - 1) * 2.75, 214, 0, 0);

                        XY.Content = (value + 1) * 100;
                        // Example: with D2 raised and value 15, bytes 9 and 10 both become 15 and
                        // T2XY shows 1600.
                        if (System.Windows.Controls.Panel.GetZIndex(D1) == 1)
                        {
                            BProfileData[7 + 256 * MainPage.Define.NowProfile] = value;
                            BProfileData[8 + 256 * MainPage.Define.NowProfile] = value;
                            T1XY.Text = XY.Content.ToString();
                        }
                        else if (System.Windows.Controls.Panel.GetZIndex(D2) == 1)
                        {
                            BProfileData[9 + 256 * MainPage.Define.NowProfile] = value;
                            BProfileData[10 + 256 * MainPage.Define.NowProfile] = value;
                            T2XY.Text = XY.Content.ToString();
                        }
                        else if (System.Windows.Controls.Panel.GetZIndex(D3) == 1)
                        {
                            BProfileData[11 + 256 * MainPage.Define.NowProfile] = value;
                            BProfileData[12 + 256 * MainPage.Define.NowProfile] = value;
                            T3XY.Text = XY.Content.ToString();
                        }
                        else if (System.Windows.Controls.Panel.GetZIndex(D4) == 1)
                        {
                            BProfileData[13 + 256 * MainPage.Define.NowProfile] = value;
                            BProfileData[14 + 256 * MainPage.Define.NowProfile] = value;
                            T4XY.Text = XY.Content.ToString();
                        }
                        else if (System.Windows.Controls.Panel.GetZIndex(D5) == 1)
                        {
                            BProfileData[15 + 256 * MainPage.Define.NowProfile] = value;
                            BProfileData[16 + 256 * MainPage.Define.NowProfile] = value;
                            T5XY.Text = XY.Content.ToString();
                        }
                    }
                }
                // Reached for every change while windowisactive is true, whichever branch ran.
                ApplyB.IsEnabled = true;
            }
        }

        /// <summary>
        /// Shared by P125, P250, P500, P1000, SON and SOFF; each rewrites part of byte 0. P125 to
        /// P1000 replace the low nibble with one bit, 0x08, 0x04, 0x02 or 0x01, and wait for Apply;
        /// SON and SOFF set or clear the 0x10 bit and also send byte 0 at once.
        /// </summary>
        private void P125_Checked(object sender, RoutedEventArgs e)
        {
            // IsActive is false while the window is being built and not yet the active window, so
            // the checks initData sets from the constructor are not treated as edits.
            if (IsActive)
            {
                String strRPP = Convert.ToString(BProfileData[256 * MainPage.Define.NowProfile], 2);
                if (strRPP.Length < 8)
                {
                    int count4 = 0;
                    while (strRPP.Length < 8)
                    {
                        strRPP = "0" + strRPP;
                        count4 += 1;
                    }
                }
                // The sender's Name picks the branch, so the buttons must keep these names.
                if (((System.Windows.Controls.RadioButton)sender).Name == "P125")
                {
                    // Example: byte 0 = 0x11 keeps "0001" and becomes 0001 1000 = 0x18, leaving
                    // the 0x10 bit as it was.
                    BProfileData[256 * MainPage.Define.NowProfile] = Convert.ToByte(strRPP.Substring(0, 4) + "1000", 2);
                }
                else if (((System.Windows.Controls.RadioButton)sender).Name== "P250")
                {
                    BProfileData[256 * MainPage.Define.NowProfile] = Convert.ToByte(strRPP.Substring(0, 4) + "0100", 2);
                }
                else if (((System.Windows.Controls.RadioButton)sender).Name == "P500")
                {
                    BProfileData[256 * MainPage.Define.NowProfile] = Convert.ToByte(strRPP.Substring(0, 4) + "0010", 2);
                }
                else if (((System.Windows.Controls.RadioButton)sender).Name == "P1000")
                {
                    BProfileData[256 * MainPage.Define.NowProfile] = Convert.ToByte(strRPP.Substring(0, 4) + "0001", 2);
                }
                else if (((System.Windows.Controls.RadioButton)sender).Name == "SON")
                {
                    // Characters 0 to 2 and 4 to 7 are kept and character 3, the 0x10 bit, is set:
                    // 0x08 becomes 0x18.
                    BProfileData[256 * MainPage.Define.NowProfile] = Convert.ToByte(strRPP.Substring(0, 3) + "1" + strRPP.Substring(4, 4), 2);
                    // Sent at offset 0 right away instead of on Apply. The baseline is not moved,
                    // so Apply and OK send byte 0 again later.
                    MainPage.Functions.SetFeature(new byte[] { 0, 196, 15, 0, (0), BProfileData[256 * MainPage.Define.NowProfile] }, MainPage.Define.MouseDevice, 9);
                    
                }
                else if (((System.Windows.Controls.RadioButton)sender).Name == "SOFF")
                {
                    // SOFF first asks for confirmation in a modal Warning dialog owned by this
                    // window, so byte 0 is not touched while it is open.
                    Warning.Warning w = new Warning.Warning("Warning!", "Turning OFF the sensor will disable current mouse movement. Ensure you have another mouse before disabling.") { Owner = this };
                    w.ShowDialog();
                    Boolean? result = w.DialogResult;
                    Boolean btn = true;
                    // Only a DialogResult of true clears the bit and sends byte 0; false or null
                    // counts as declined.
                    if (result == btn)
                    {
                        BProfileData[256 * MainPage.Define.NowProfile] = Convert.ToByte(strRPP.Substring(0, 3) + "0" + strRPP.Substring(4, 4), 2);
                    MainPage.Functions.SetFeature(new byte[] { 0, 196, 15, 0, (0), BProfileData[256 * MainPage.Define.NowProfile] }, MainPage.Define.MouseDevice, 9);
                    }
                    else
                    {
                        // Declining checks SON again, which can re-enter this handler through the
                        // SON branch with the bit still set.
                        SON.IsChecked = true;
                    }
                }
                // Any of the six buttons enables ApplyB, a declined SOFF included.
                ApplyB.IsEnabled = true;
            }
        }

        /// <summary>
        /// Maps the three slider positions to byte 2: 0 writes 0x02, 1 writes 0x03, and 2 or any
        /// other position writes 0x00.
        /// </summary>
        private void LiftOFFSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // BProfileData is null until initData runs, so changes made while the controls are
            // created are not stored.
            if (BProfileData != null)
            {
                // Convert.ToInt16 rounds to the nearest whole number, halves to even, so 0.6
                // becomes 1 and 0.5 becomes 0; writing it back re-enters this handler once when
                // the value changes.
                LiftOFFSlider.Value = Convert.ToInt16(LiftOFFSlider.Value);
                if (LiftOFFSlider.Value == 0)
                {
                    BProfileData[2 + 256 * MainPage.Define.NowProfile] = 0x02;
                }
                else if (LiftOFFSlider.Value == 1)
                {
                    BProfileData[2 + 256 * MainPage.Define.NowProfile] = 0x03;
                }
                else if (LiftOFFSlider.Value == 2)
                {
                    BProfileData[2 + 256 * MainPage.Define.NowProfile] = 0x00;
                }
                else
                {
                    BProfileData[2 + 256 * MainPage.Define.NowProfile] = 0x00;
                }
            }
            ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Marks the event handled for every key other than the top-row digits D0 to D9 and the
        /// numeric keypad digits NumPad0 to NumPad9.
        /// </summary>
        private void T1X_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key != System.Windows.Input.Key.D0 &&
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
                e.Key != System.Windows.Input.Key.NumPad9)
            {
                e.Handled = true;
            }

        }
        /// <summary>
        /// Shared text handler for the separate X and Y boxes. It trims the text to five characters
        /// and caps it at 12000, then, while windowisactive is true and the text has at least three
        /// characters, turns it into a slider value by text / 100 - 1, so "1650" gives 15 and
        /// "12000" gives 119.
        /// </summary>
        private void T1X_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Changing Text inside this handler raises TextChanged again, which runs these checks
            // on the shortened text.
            if (((System.Windows.Controls.TextBox)sender).Text.Length > 5)
            {
                ((System.Windows.Controls.TextBox)sender).Text = ((System.Windows.Controls.TextBox)sender).Text.Remove(5);
            }
            try
            {
                // Text that is empty or not a number makes Convert.ToInt32 throw; that is caught
                // and the text stays as it is.
                if( Convert.ToInt32(((System.Windows.Controls.TextBox)sender).Text)> 12000)
                {
                    ((System.Windows.Controls.TextBox)sender).Text = "12000";
                }
            }
            catch (SystemException)
            {
            }
            // While windowisactive is false, text set by UpdateDPIUIValue does not push back into
            // the sliders.
            if (windowisactive)
            {
                // Fewer than three characters move nothing, so typing "1", "16", "165" updates the
                // slider only on the third key.
                if (((System.Windows.Controls.TextBox)sender).Text.Length >= 3)
                {
                    // Any box whose Name contains "X" drives SenSliderX; every other box drives
                    // SenSliderY.
                    if (((System.Windows.Controls.TextBox)sender).Name.Contains("X"))
                    {
                        try
                         {
                        // Through SenSlider_ValueChanged the value is written to the pair raised
                        // by ZIndex and that pair's box is rewritten as (value + 1) * 100, so
                        // "1650" can turn into "1600" and re-enter this handler.
                        SenSliderX.Value =  Convert.ToInt32(((System.Windows.Controls.TextBox)sender).Text) / 100 - 1;

                        }        catch (SystemException)
                         {
                         }
                    }
                    else
                    {
                        try
                        {
                        // Same conversion for the Y boxes; "800" gives 7, shown back as 800.
                        SenSliderY.Value =  Convert.ToInt32(((System.Windows.Controls.TextBox)sender).Text) / 100 - 1;

                        }        catch (SystemException)
                         {
                         }
                    }
                }
            }
            ((System.Windows.Controls.TextBox)sender).Select(((System.Windows.Controls.TextBox)sender).Text.Length, 0);
        }

        /// <summary>
        /// Clicking a box whose entry is not raised first selects that entry through
        /// D1_MouseLeftButtonUp, so the typing that follows edits that entry's bytes, then gives
        /// the box keyboard focus again.
        /// </summary>
        private void T1X_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (System.Windows.Controls.Panel.GetZIndex(D1) == 0)
            {
                // D1 is passed as sender because D1_MouseLeftButtonUp chooses the entry by the
                // sender's Name; the mouse arguments are only passed through.
                D1_MouseLeftButtonUp(D1, e);
                ((System.Windows.Controls.Control)sender).Focus();
            }
        }

        /// <summary>
        /// Same as T1X_PreviewMouseLeftButtonUp for D2; passing D2 makes the shared handler take
        /// its D2 branch.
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
        /// Same pattern for D3.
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
        /// Same pattern for D4.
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
        /// Same trimming and 12000 cap as T1X_TextChanged, for the combined boxes; three or more
        /// characters drive SenSlider, whose handler writes both bytes of the raised pair.
        /// </summary>
        private void T1XY_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (((System.Windows.Controls.TextBox)sender).Text.Length > 5)
            {
                 ((System.Windows.Controls.TextBox)sender).Text = ((System.Windows.Controls.TextBox)sender).Text.Remove(5);
            }
            try
            {
                if (Convert.ToInt32(((System.Windows.Controls.TextBox)sender).Text) > 12000)
                {
                    ((System.Windows.Controls.TextBox)sender).Text = "12000";
                }
            }
            catch (SystemException)
            {
            }
            if (windowisactive)
            {
                if (((System.Windows.Controls.TextBox)sender).Text.Length >= 3)
                {
                    try
                        {
                    // Example: "2400" gives 24 - 1 = 23, and both bytes of the raised pair become
                    // 23.
                    SenSlider.Value =  Convert.ToInt32(((System.Windows.Controls.TextBox)sender).Text) / 100 - 1;

                    }        catch (SystemException)
                     {
                     }
                }
            }
            ((System.Windows.Controls.TextBox)sender).Select(((System.Windows.Controls.TextBox)sender).Text.Length, 0);
        }

        /// <summary>
        /// Switches to the separate X and Y sliders and, for the entry with ZIndex 1, to the
        /// separate X and Y boxes. When windowisactive is true both axis sliders take SenSlider's
        /// value, and each assignment that changes a slider stores its byte through
        /// SenSlider_ValueChanged, so the pair keeps equal bytes until one slider moves.
        /// </summary>
        private void LinkB2_Checked(object sender, RoutedEventArgs e)
        {

            SenSliderGrid.Visibility = Visibility.Visible;
            SenSlider.Visibility = Visibility.Hidden;
            XY.Visibility = Visibility.Hidden;
            // Skipped while windowisactive is false, so the forced toggles in UpdateDPIUIValue and
            // D1_MouseLeftButtonUp do not overwrite the bytes they are loading.
            if (windowisactive)
            {
                SenSliderX.Value = SenSlider.Value;
                SenSliderY.Value = SenSlider.Value;
            }
            // Only the entry whose ZIndex is 1 gets its boxes switched; the others keep the layout
            // UpdateDPIUIValue gave them.
            if (System.Windows.Controls.Panel.GetZIndex(D1)==1)
            {
                T1X.Visibility = Visibility.Visible;
                T1Y.Visibility = Visibility.Visible;
                LT1X.Visibility = Visibility.Visible;
                LT1Y.Visibility = Visibility.Visible;
                T1X.IsEnabled = true;
                T1Y.IsEnabled = true;
                LT1X.IsEnabled = true;
                LT1Y.IsEnabled = true;
                T1XY.Visibility =  Visibility.Hidden;
                T1XY.IsEnabled = false;
            }
            else if (System.Windows.Controls.Panel.GetZIndex(D2)==1)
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
            else if (System.Windows.Controls.Panel.GetZIndex(D3) == 1)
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
            else if (System.Windows.Controls.Panel.GetZIndex(D4) == 1)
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
            else if (System.Windows.Controls.Panel.GetZIndex(D5) == 1)
            {
                T5X.Visibility = Visibility.Visible;
                T5Y.Visibility = Visibility.Visible;
                LT5X.Visibility = Visibility.Visible;
                LT5Y.Visibility = Visibility.Visible;
                T5X.IsEnabled = true;
                T5Y.IsEnabled = true;
                LT5X.IsEnabled = true;
                LT5Y.IsEnabled = true;
                T5XY.Visibility = Visibility.Hidden;
                T5XY.IsEnabled = false;
            }
            ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Switches back to the single slider and the raised entry's combined box. When
        /// windowisactive is true SenSlider is set to SenSliderX's value in a way that always
        /// raises ValueChanged, so both bytes of the pair end up equal to the X byte.
        /// </summary>
        private void LinkB2_Unchecked(object sender, RoutedEventArgs e)
        {

            SenSliderGrid.Visibility = Visibility.Hidden;
            SenSlider.Visibility = Visibility.Visible;
            XY.Visibility = Visibility.Visible;
            // Skipped while windowisactive is false, for the same reason as in LinkB2_Checked.
            if (windowisactive)
            {
                // A differing value is assigned directly, which raises SenSlider_ValueChanged
                // once.
                if (SenSlider.Value != SenSliderX.Value)
                {
                    SenSlider.Value = SenSliderX.Value;
                }
                else if (SenSlider.Value == SenSlider.Minimum)
                {
                    // When the values already match, a plain assignment would raise nothing, so
                    // the slider steps one away and back; two events run and the last stores
                    // SenSliderX's value in both bytes. Example: both at 15 go to 16, then back to
                    // 15.
                    SenSlider.Value = SenSlider.Value + 1;
                    SenSlider.Value=SenSliderX.Value;
                }
                else if (SenSlider.Value == SenSlider.Maximum)
                {
                    // At the maximum the step goes down, as at the minimum it goes up, because a
                    // step past either end would be clamped and raise no event.
                    SenSlider.Value = SenSlider.Value - 1;
                    SenSlider.Value = SenSliderX.Value;
                }
                else
                {
                    SenSlider.Value = SenSlider.Value +1;
                    SenSlider.Value = SenSliderX.Value;
                }
            }
            // As in LinkB2_Checked, only the raised entry's boxes are switched.
            if (System.Windows.Controls.Panel.GetZIndex(D1)==1)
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
            else if (System.Windows.Controls.Panel.GetZIndex(D2)==1)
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
            else if (System.Windows.Controls.Panel.GetZIndex(D3) == 1)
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
            else if (System.Windows.Controls.Panel.GetZIndex(D4) == 1)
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
            else if (System.Windows.Controls.Panel.GetZIndex(D5) == 1)
            {
                T5X.Visibility = Visibility.Hidden;
                T5Y.Visibility = Visibility.Hidden;
                LT5X.Visibility = Visibility.Hidden;
                LT5Y.Visibility = Visibility.Hidden;
                T5X.IsEnabled = false;
                T5Y.IsEnabled = false;
                LT5X.IsEnabled = false;
                LT5Y.IsEnabled = false;
                T5XY.Visibility = Visibility.Visible;
                T5XY.IsEnabled = true;

            }
            ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Stores byte 1 as 128 for position 1 and 0 for anything else, matching how initData reads
        /// it.
        /// </summary>
        private void ASlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Acts only while the window is active, so the value initData sets from the
            // constructor is not treated as an edit.
            if (this.IsActive)
            {
                // Math.Round rounds halves to even, so 0.5 becomes 0 and 1.5 becomes 2; writing
                // back re-enters once with a whole value.
                ASlider.Value = Math.Round(ASlider.Value, 0);
                if (ASlider.Value == 1)
                {
                    BProfileData[1 + 256 * MainPage.Define.NowProfile] = 128;
                }
                else
                {
                    BProfileData[1 + 256 * MainPage.Define.NowProfile] = 0;
                }
                ApplyB.IsEnabled = true;
             }
        }

        /// <summary>
        /// Stores the rounded slider value in byte 3, the byte initData reads into BSlider; gated
        /// by IsActive like ASlider_ValueChanged.
        /// </summary>
        private void BSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.IsActive)
            {
                BSlider.Value = Math.Round(BSlider.Value, 0); 
                    // Example: a drag ending at 3.6 is written back as 4 and stored as 4, and the
                    // re-entered call stores 4 again.
                    BProfileData[3 + 256 * MainPage.Define.NowProfile] = (byte)BSlider.Value;
                ApplyB.IsEnabled = true;
             }
        }

        /// <summary>
        /// Sets Opacity back to 1 when the window is activated, unless it owns windows and the
        /// first of them has no DialogResult yet.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        { 
           if (this.OwnedWindows.Count > 0)
            {
                try
                {
                    // Only the first owned window is checked; any exception while reading its
                    // DialogResult also sets Opacity to 1.
                    if (this.OwnedWindows[0].DialogResult.HasValue)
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
                // With no owned windows, activation always sets Opacity to 1.
                this.Opacity = 1;
            }

        }

        /// <summary>
        /// Sets Handled to false, so the press is not marked handled at this point.
        /// </summary>
        private void T1X_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = false;
        }
    }
}
