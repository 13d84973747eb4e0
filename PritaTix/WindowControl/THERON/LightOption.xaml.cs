/*
 * A dialog window that edits four lighting bytes of the current profile in a working copy of the
 * profile buffer, and writes them back to EEPROMAddress.ProfileData only when OK is released. The
 * constructor copies the buffer, and initData normalizes the four bytes and re-checks the B, S, W
 * and L radio buttons. Window_Loaded hooks WndProc and re-checks those buttons once IsLoaded is
 * true, so that LOGOB_Checked draws the previews. LOGOB_Checked reads and writes bytes 9 to 12 of
 * the 64-byte block for MainPage.Define.NowProfile: a high hex digit of 0 means WheelB mode, a
 * non-zero one means LOGOB mode, and the low hex digit picks one of the seven options C1 to C7.
 * Because setting IsChecked from code raises Checked again, its branches drive one another, and
 * WndProc lets another part of the program make the dialog reload from ProfileData.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interop;
using PritaTix.EEPROM;

namespace PritaTix.WindowControl.THERON
{
    /// <summary>
    /// LightOption.xaml 的互動邏輯
    /// </summary>
    public partial class LightOption : Window
    {
        /// <summary>
        /// Data is the working copy that the radio-button handlers edit and that OK copies back.
        /// RawData receives the same bytes in initData. Both take the length of the profile buffer
        /// they were built from.
        /// </summary>
        byte[] Data, RawData;
        /// <summary>
        /// White brush passed as the third argument to every MainPage.LabelSet.BackGround call in
        /// this window.
        /// </summary>
        SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));

        /// <summary>
        /// Hands the children of MainG to MainPage.Functions.PathUIString. It runs once from the
        /// constructor, after InitializeComponent has created MainG.
        /// </summary>
        private void PathUIString()
        {
            MainPage.Functions.PathUIString(MainG.Children);
        }
        /// <summary>
        /// Order matters: InitializeComponent must run first, because PathUIString and initData use
        /// named XAML elements. LOGOB_Checked ignores the Checked events raised inside initData
        /// here because the window is not yet loaded, so the previews are first drawn in
        /// Window_Loaded.
        /// </summary>
        public LightOption(byte[] Profile)
        {

            this.InitializeComponent();

            // Must follow InitializeComponent, since MainG is null until the XAML has been loaded.
            PathUIString();
            // Builds Data from the caller's buffer. A later reload from WndProc calls the same
            // method with EEPROMAddress.ProfileData.
            initData(Profile);
        }

        private void initData(byte[] Profile)
        {
            // Copies element by element into two fresh arrays, so edits to Data do not touch the
            // caller's array until OK copies them back. Profile must be longer than 12 + 64 *
            // NowProfile, or the checks below throw IndexOutOfRangeException.
            Data = new byte[Profile.Length];
            RawData = new byte[Profile.Length];
            // Copies every byte, not just the current profile's block, so OK later writes back the
            // whole buffer.
            for (int i = 0; Data.Length > i; i++)
            {
                Data[i] = Profile[i];
                RawData[i] = Profile[i];
            }
            // Each profile owns a 64-byte block, so byte 9 of profile 2 sits at 9 + 128 = 137.
            // When byte 9 is 48 (0x30) or more, the high hex digit of bytes 9 to 12 becomes 2, 1,
            // 1 and 1 while each low digit is kept. This puts all four bytes in the LOGOB ranges
            // that LOGOB_Checked tests for.
            if (Data[9 + (64 * MainPage.Define.NowProfile)] >= 48)
            {
                string tmp;
                // Worked example: 0x35 formats as "35", Substring(1, 1) keeps "5", and "2" + "5"
                // parsed as hex gives 0x25. X2 always yields exactly two digits for a byte, so
                // Substring(1, 1) is the low digit even for values below 0x10.
                tmp = String.Format("{0:X2}", (uint)(Data[9 + (64 * MainPage.Define.NowProfile)]));
                Data[9 + (64 * MainPage.Define.NowProfile)] = Convert.ToByte("2" + tmp.Substring(1, 1), 16);

                // Byte 10 gets high digit 1; for example 0x03 formats as "03" and becomes 0x13.
                tmp = String.Format("{0:X2}", (uint)(Data[10 + (64 * MainPage.Define.NowProfile)]));
                Data[10 + (64 * MainPage.Define.NowProfile)] = Convert.ToByte("1" + tmp.Substring(1, 1), 16);

                tmp = String.Format("{0:X2}", (uint)(Data[11 + (64 * MainPage.Define.NowProfile)]));
                // Bytes 11 and 12 also get high digit 1, unlike byte 9, which gets 2.
                Data[11 + (64 * MainPage.Define.NowProfile)] = Convert.ToByte("1" + tmp.Substring(1, 1), 16);

                tmp = String.Format("{0:X2}", (uint)(Data[12 + (64 * MainPage.Define.NowProfile)]));
                Data[12 + (64 * MainPage.Define.NowProfile)] = Convert.ToByte("1" + tmp.Substring(1, 1), 16);

            }

            // Each button is cleared and then set, so the second assignment is a real change and
            // raises Checked even if the button was already checked. After loading, as on a reload
            // from WndProc, LOGOB_Checked acts on these events and redraws the previews. From the
            // constructor it ignores them.
            B.IsChecked = false;
            S.IsChecked = false;
            W.IsChecked = false;
            L.IsChecked = false;
            B.IsChecked = true;
            S.IsChecked = true;
            W.IsChecked = true;
            L.IsChecked = true;
        }

        /// <summary>
        /// Hook attached in Window_Loaded; it sees every message sent to this window. Only message
        /// 255 with wParam 420 has any effect: it rebuilds the working copy from
        /// EEPROMAddress.ProfileData and discards unsaved edits. It always returns IntPtr.Zero and
        /// never sets handled, so WPF still processes every message as usual.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {
            switch (Msg)
            {
                case 255:
                    string strData2;
                    strData2 = String.Format("{0:X8}", (lParam.ToInt32()));

                    // wParam carries the request code that the inner switch selects on.
                    int iData2 = (wParam.ToInt32());

                    switch (iData2)
                    {
                        case 420:
                            // Re-running initData also re-checks B, S, W and L. Because the window
                            // is loaded by then, LOGOB_Checked redraws the previews and ends by
                            // enabling OK.
                            initData(EEPROMAddress.ProfileData);
                            break;

                    }
                    break;

            }
            return IntPtr.Zero;
        }
        /// <summary>
        /// Marks the press as handled, so ordinary handlers further up the element tree do not also
        /// react to a press on the button. The dialog acts only on release, in
        /// OK_MouseLeftButtonUp.
        /// </summary>
        private void OK_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Both OK and CANCEL switch to the ON image on hover, and a Label with any other name is
        /// ignored. The sender must be a Label, or the cast throws InvalidCastException.
        /// </summary>
        private void OK_MouseEnter(object sender, MouseEventArgs e)
        {
            Label OK1 = (Label)sender;
            if (OK1.Name == "OK")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), Color1);
            }
            else if (OK1.Name == "CANCEL")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), Color1);
            }
        }

        /// <summary>
        /// Counterpart of OK_MouseEnter: restores the OFF image when the pointer leaves OK or
        /// CANCEL.
        /// </summary>
        private void OK_MouseLeave(object sender, MouseEventArgs e)
        {
            Label OK1 = (Label)sender;
            if (OK1.Name == "OK")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), Color1);
            }
            else if (OK1.Name == "CANCEL")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), Color1);
            }
        }

        /// <summary>
        /// OK copies the whole working copy into EEPROMAddress.ProfileData, including bytes this
        /// window never edits, then sets DialogResult to true. CANCEL sets it to false and leaves
        /// ProfileData unchanged. Setting DialogResult closes a window opened with ShowDialog.
        /// </summary>
        private void OK_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            Label OK1 = (Label)sender;
            if (OK1.Name == "OK")
            {
                // ProfileData must be at least Data.Length long. Data was sized from the profile
                // passed to the constructor, or from ProfileData itself on a reload.
                for (int i = 0; Data.Length > i; i++)
                {
                    EEPROMAddress.ProfileData[i] = Data[i];
                }
                // The caller can tell from ShowDialog returning true that ProfileData now holds
                // the edited bytes.
                DialogResult = true;
            }
            else if (OK1.Name == "CANCEL")
            {
                // The edits in Data are dropped along with the window.
                DialogResult = false;
            }
        }

        /// <summary>
        /// Last pointer position relative to the window, refreshed by Window_MouseMove.
        /// Window_MouseLeftButtonDown reads it to decide whether a press landed on the drag strip.
        /// </summary>
        private Point WindowMouseXY = new Point(0.0, 0.0);
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only presses in the top-left strip start a drag: x below 359 and y below 33, in
                // the coordinates Mouse.GetPosition(this) returns. A press at (200, 20) drags the
                // window and one at (200, 40) does not. DragMove throws InvalidOperationException
                // when the left button is no longer down, and the catch swallows it.
                if (WindowMouseXY.X < 359 && WindowMouseXY.Y < 33)
                {
                    DragMove();
                }
            }
#pragma warning disable 0168
            catch (InvalidOperationException ex) { }
#pragma warning restore 0168
        }

        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            // Keeps WindowMouseXY current, so the drag test uses the latest position seen before
            // the press.
            WindowMouseXY = Mouse.GetPosition(this);
        }

        /// <summary>
        /// Shared Checked handler that branches on the sender's Name. Nothing happens until
        /// IsLoaded is true, so Checked events raised during construction change nothing. In each
        /// branch the parts are tried in the order W, L, B, S, and only the first checked one
        /// changes. Setting IsChecked from here raises Checked again at once, so the W, S, L and B
        /// branches pass through the WheelB, LOGOB and C branches before they finish.
        /// </summary>
        private void LOGOB_Checked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded == true)
            {
                if (((RadioButton)sender).Name == "WheelB")
                {
                    // WheelB disables the option grid, clears both previews of the first checked
                    // part and sets its high hex digit to 0. The low digit is kept, so the option
                    // returns if LOGOB is chosen again; for example, byte 11 at 0x14 becomes 0x04.
                    C_GRID.IsEnabled = false;
                    if (W.IsChecked == true)
                    {
                        WC.Background = null; WG.Background = null;
                        string tmp;
                        tmp = String.Format("{0:X2}", (uint)(Data[11 + (64 * MainPage.Define.NowProfile)]));
                        // Same digit split as in initData: "0" plus the kept low digit.
                        Data[11 + (64 * MainPage.Define.NowProfile)] = Convert.ToByte("0" + tmp.Substring(1, 1), 16);
                    }
                    else if (L.IsChecked == true)
                    {
                        // Byte 9 also drops to high digit 0, even though its LOGOB form uses 2.
                        LC.Background = null; LG.Background = null;
                        string tmp;
                        tmp = String.Format("{0:X2}", (uint)(Data[9 + (64 * MainPage.Define.NowProfile)]));
                        Data[9 + (64 * MainPage.Define.NowProfile)] = Convert.ToByte("0" + tmp.Substring(1, 1), 16);
                    }
                    else if (B.IsChecked == true)
                    {
                        // Byte 10 for B follows the same rule as byte 11.
                        BC.Background = null; BG.Background = null;
                        string tmp;
                        tmp = String.Format("{0:X2}", (uint)(Data[10 + (64 * MainPage.Define.NowProfile)]));
                        Data[10 + (64 * MainPage.Define.NowProfile)] = Convert.ToByte("0" + tmp.Substring(1, 1), 16);
                    }
                    else if ((S.IsChecked == true) || (S.IsChecked == true))
                    {
                        // Byte 12 for S follows the same rule.
                        SC.Background = null; SG.Background = null;
                        string tmp;
                        tmp = String.Format("{0:X2}", (uint)(Data[12 + (64 * MainPage.Define.NowProfile)]));
                        Data[12 + (64 * MainPage.Define.NowProfile)] = Convert.ToByte("0" + tmp.Substring(1, 1), 16);
                    }
                }
                else if (((RadioButton)sender).Name == "LOGOB")
                {
                    // LOGOB enables the option grid and sets the high hex digit to 1 (2 for byte
                    // 9), keeping the low digit. The switch on the low digit then picks the
                    // outline and fill images. A low digit of 0 or above 7 falls to default, which
                    // shows option 1 and overwrites the byte; for example, 0x08 becomes 0x18 and
                    // then 0x11.
                    C_GRID.IsEnabled = true;
                    if (W.IsChecked == true)
                    {
                        string tmp;
                        tmp = String.Format("{0:X2}", (uint)(Data[11 + (64 * MainPage.Define.NowProfile)]));
                        Data[11 + (64 * MainPage.Define.NowProfile)] = Convert.ToByte("1" + tmp.Substring(1, 1), 16);
                        // tmp still holds the digits read before the write above, but only its low
                        // digit is used, and the write kept that digit. Low digits map to images
                        // as 1→W1, 2→W7, 3→W6, 4→W3, 5→W2, 6→W4 and 7→W5.
                        switch (Convert.ToInt16((tmp.Substring(1, 1)), 16))
                        {
                            case 0x01:
                                MainPage.LabelSet.BackGround(WG, new Uri("pack://application:,,,/Resources/THERON/W1_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(WC, new Uri("pack://application:,,,/Resources/THERON/W1.png", UriKind.Absolute), Color1);
                                break;
                            case 0x02:
                                MainPage.LabelSet.BackGround(WG, new Uri("pack://application:,,,/Resources/THERON/W7_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(WC, new Uri("pack://application:,,,/Resources/THERON/W7.png", UriKind.Absolute), Color1);
                                break;
                            case 0x03:
                                MainPage.LabelSet.BackGround(WG, new Uri("pack://application:,,,/Resources/THERON/W6_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(WC, new Uri("pack://application:,,,/Resources/THERON/W6.png", UriKind.Absolute), Color1);
                                break;
                            case 0x04:
                                MainPage.LabelSet.BackGround(WG, new Uri("pack://application:,,,/Resources/THERON/W3_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(WC, new Uri("pack://application:,,,/Resources/THERON/W3.png", UriKind.Absolute), Color1);
                                break;
                            case 0x05:
                                MainPage.LabelSet.BackGround(WG, new Uri("pack://application:,,,/Resources/THERON/W2_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(WC, new Uri("pack://application:,,,/Resources/THERON/W2.png", UriKind.Absolute), Color1);
                                break;
                            case 0x06:
                                MainPage.LabelSet.BackGround(WG, new Uri("pack://application:,,,/Resources/THERON/W4_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(WC, new Uri("pack://application:,,,/Resources/THERON/W4.png", UriKind.Absolute), Color1);
                                break;
                            case 0x07:
                                MainPage.LabelSet.BackGround(WG, new Uri("pack://application:,,,/Resources/THERON/W5_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(WC, new Uri("pack://application:,,,/Resources/THERON/W5.png", UriKind.Absolute), Color1);
                                break;
                            default:
                                MainPage.LabelSet.BackGround(WG, new Uri("pack://application:,,,/Resources/THERON/W1_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(WC, new Uri("pack://application:,,,/Resources/THERON/W1.png", UriKind.Absolute), Color1);
                                // Forces a valid LOGOB value, so the W branch's reverse lookup
                                // will find C1.
                                Data[11 + (64 * MainPage.Define.NowProfile)] = 0x11;
                                break;
                        }
                    }
                    else if (L.IsChecked == true)
                    {
                        string tmp;
                        tmp = String.Format("{0:X2}", (uint)(Data[9 + (64 * MainPage.Define.NowProfile)]));
                        Data[9 + (64 * MainPage.Define.NowProfile)] = Convert.ToByte("2" + tmp.Substring(1, 1), 16);
                        // Same low-digit mapping as the W case, using the L images and byte 9 with
                        // high digit 2.
                        switch (Convert.ToInt16((tmp.Substring(1, 1)), 16))
                        {
                            case 0x01:
                                MainPage.LabelSet.BackGround(LG, new Uri("pack://application:,,,/Resources/THERON/L1_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(LC, new Uri("pack://application:,,,/Resources/THERON/L1.png", UriKind.Absolute), Color1);
                                break;
                            case 0x02:
                                MainPage.LabelSet.BackGround(LG, new Uri("pack://application:,,,/Resources/THERON/L7_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(LC, new Uri("pack://application:,,,/Resources/THERON/L7.png", UriKind.Absolute), Color1);
                                break;
                            case 0x03:
                                MainPage.LabelSet.BackGround(LG, new Uri("pack://application:,,,/Resources/THERON/L6_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(LC, new Uri("pack://application:,,,/Resources/THERON/L6.png", UriKind.Absolute), Color1);
                                break;
                            case 0x04:
                                MainPage.LabelSet.BackGround(LG, new Uri("pack://application:,,,/Resources/THERON/L3_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(LC, new Uri("pack://application:,,,/Resources/THERON/L3.png", UriKind.Absolute), Color1);
                                break;
                            case 0x05:
                                MainPage.LabelSet.BackGround(LG, new Uri("pack://application:,,,/Resources/THERON/L2_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(LC, new Uri("pack://application:,,,/Resources/THERON/L2.png", UriKind.Absolute), Color1);
                                break;
                            case 0x06:
                                MainPage.LabelSet.BackGround(LG, new Uri("pack://application:,,,/Resources/THERON/L4_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(LC, new Uri("pack://application:,,,/Resources/THERON/L4.png", UriKind.Absolute), Color1);
                                break;
                            case 0x07:
                                MainPage.LabelSet.BackGround(LG, new Uri("pack://application:,,,/Resources/THERON/L5_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(LC, new Uri("pack://application:,,,/Resources/THERON/L5.png", UriKind.Absolute), Color1);
                                break;
                            default:
                                MainPage.LabelSet.BackGround(LG, new Uri("pack://application:,,,/Resources/THERON/L1_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(LC, new Uri("pack://application:,,,/Resources/THERON/L1.png", UriKind.Absolute), Color1);
                                // Byte 9's default is 0x21, matching its high digit of 2.
                                Data[9 + (64 * MainPage.Define.NowProfile)] = 0x21;
                                break;
                        }
                    }
                    else if (B.IsChecked == true)
                    {
                        string tmp;
                        tmp = String.Format("{0:X2}", (uint)(Data[10 + (64 * MainPage.Define.NowProfile)]));
                        Data[10 + (64 * MainPage.Define.NowProfile)] = Convert.ToByte("1" + tmp.Substring(1, 1), 16);
                        // Same low-digit mapping for byte 10; the fill images for B are named BC1
                        // to BC7 rather than B1 to B7.
                        switch (Convert.ToInt16((tmp.Substring(1, 1)), 16))
                        {
                            case 0x01:
                                MainPage.LabelSet.BackGround(BG, new Uri("pack://application:,,,/Resources/THERON/B1_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(BC, new Uri("pack://application:,,,/Resources/THERON/BC1.png", UriKind.Absolute), Color1);
                                break;
                            case 0x02:
                                MainPage.LabelSet.BackGround(BG, new Uri("pack://application:,,,/Resources/THERON/B7_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(BC, new Uri("pack://application:,,,/Resources/THERON/BC7.png", UriKind.Absolute), Color1);
                                break;
                            case 0x03:
                                MainPage.LabelSet.BackGround(BG, new Uri("pack://application:,,,/Resources/THERON/B6_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(BC, new Uri("pack://application:,,,/Resources/THERON/BC6.png", UriKind.Absolute), Color1);
                                break;
                            case 0x04:
                                MainPage.LabelSet.BackGround(BG, new Uri("pack://application:,,,/Resources/THERON/B3_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(BC, new Uri("pack://application:,,,/Resources/THERON/BC3.png", UriKind.Absolute), Color1);
                                break;
                            case 0x05:
                                MainPage.LabelSet.BackGround(BG, new Uri("pack://application:,,,/Resources/THERON/B2_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(BC, new Uri("pack://application:,,,/Resources/THERON/BC2.png", UriKind.Absolute), Color1);
                                break;
                            case 0x06:
                                MainPage.LabelSet.BackGround(BG, new Uri("pack://application:,,,/Resources/THERON/B4_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(BC, new Uri("pack://application:,,,/Resources/THERON/BC4.png", UriKind.Absolute), Color1);
                                break;
                            case 0x07:
                                MainPage.LabelSet.BackGround(BG, new Uri("pack://application:,,,/Resources/THERON/B5_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(BC, new Uri("pack://application:,,,/Resources/THERON/BC5.png", UriKind.Absolute), Color1);
                                break;
                            default:
                                MainPage.LabelSet.BackGround(BG, new Uri("pack://application:,,,/Resources/THERON/B1_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(BC, new Uri("pack://application:,,,/Resources/THERON/BC1.png", UriKind.Absolute), Color1);
                                // Default for byte 10 is 0x11, as for bytes 11 and 12.
                                Data[10 + (64 * MainPage.Define.NowProfile)] = 0x11;
                                break;
                        }
                    }
                    else if ((S.IsChecked == true) || (S.IsChecked == true))
                    {
                        string tmp;
                        tmp = String.Format("{0:X2}", (uint)(Data[12 + (64 * MainPage.Define.NowProfile)]));
                        Data[12 + (64 * MainPage.Define.NowProfile)] = Convert.ToByte("1" + tmp.Substring(1, 1), 16);
                        // Same low-digit mapping with the S images and byte 12.
                        switch (Convert.ToInt16((tmp.Substring(1, 1)), 16))
                        {
                            case 0x01:
                                MainPage.LabelSet.BackGround(SG, new Uri("pack://application:,,,/Resources/THERON/S1_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(SC, new Uri("pack://application:,,,/Resources/THERON/S1.png", UriKind.Absolute), Color1);
                                break;
                            case 0x02:
                                MainPage.LabelSet.BackGround(SG, new Uri("pack://application:,,,/Resources/THERON/S7_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(SC, new Uri("pack://application:,,,/Resources/THERON/S7.png", UriKind.Absolute), Color1);
                                break;
                            case 0x03:
                                MainPage.LabelSet.BackGround(SG, new Uri("pack://application:,,,/Resources/THERON/S6_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(SC, new Uri("pack://application:,,,/Resources/THERON/S6.png", UriKind.Absolute), Color1);
                                break;
                            case 0x04:
                                MainPage.LabelSet.BackGround(SG, new Uri("pack://application:,,,/Resources/THERON/S3_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(SC, new Uri("pack://application:,,,/Resources/THERON/S3.png", UriKind.Absolute), Color1);
                                break;
                            case 0x05:
                                MainPage.LabelSet.BackGround(SG, new Uri("pack://application:,,,/Resources/THERON/S2_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(SC, new Uri("pack://application:,,,/Resources/THERON/S2.png", UriKind.Absolute), Color1);
                                break;
                            case 0x06:
                                MainPage.LabelSet.BackGround(SG, new Uri("pack://application:,,,/Resources/THERON/S4_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(SC, new Uri("pack://application:,,,/Resources/THERON/S4.png", UriKind.Absolute), Color1);
                                break;
                            case 0x07:
                                MainPage.LabelSet.BackGround(SG, new Uri("pack://application:,,,/Resources/THERON/S5_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(SC, new Uri("pack://application:,,,/Resources/THERON/S5.png", UriKind.Absolute), Color1);
                                break;
                            default:
                                MainPage.LabelSet.BackGround(SG, new Uri("pack://application:,,,/Resources/THERON/S1_line.png", UriKind.Absolute), Color1);
                                MainPage.LabelSet.BackGround(SC, new Uri("pack://application:,,,/Resources/THERON/S1.png", UriKind.Absolute), Color1);
                                // Byte 12 falls back to option 1 in the same way.
                                Data[12 + (64 * MainPage.Define.NowProfile)] = 0x11;
                                break;
                        }
                    }
                }
                else if (((RadioButton)sender).Name == "C1")
                {
                    // C1 to C7 each write a fixed LOGOB value for the first checked part and set
                    // only its fill image. The low digits written are C1 1, C2 5, C3 4, C4 6, C5
                    // 7, C6 3 and C7 2, and the W, S, L and B branches map each stored value back
                    // to the same button.
                    if (W.IsChecked == true)
                    {
                        MainPage.LabelSet.BackGround(WC, new Uri("pack://application:,,,/Resources/THERON/W1.png", UriKind.Absolute), Color1);
                        // C1 writes 0x11 to byte 11 and shows W1.
                        Data[11 + (64 * MainPage.Define.NowProfile)] = 0x11;
                    }
                    else if (L.IsChecked == true)
                    {
                        MainPage.LabelSet.BackGround(LC, new Uri("pack://application:,,,/Resources/THERON/L1.png", UriKind.Absolute), Color1);
                        // Byte 9 takes 0x21, its high digit of 2 plus option digit 1.
                        Data[9 + (64 * MainPage.Define.NowProfile)] = 0x21;
                    }
                    else if (B.IsChecked == true)
                    {
                        MainPage.LabelSet.BackGround(BC, new Uri("pack://application:,,,/Resources/THERON/BC1.png", UriKind.Absolute), Color1);
                        Data[10 + (64 * MainPage.Define.NowProfile)] = 0x11;
                    }
                    else if ((S.IsChecked == true) || (S.IsChecked == true))
                    {
                        MainPage.LabelSet.BackGround(SC, new Uri("pack://application:,,,/Resources/THERON/S1.png", UriKind.Absolute), Color1);
                        Data[12 + (64 * MainPage.Define.NowProfile)] = 0x11;
                    }
                }
                else if (((RadioButton)sender).Name == "C2")
                {
                    // C2 writes low digit 5 and shows image 2.
                    if (W.IsChecked == true)
                    {
                        MainPage.LabelSet.BackGround(WC, new Uri("pack://application:,,,/Resources/THERON/W2.png", UriKind.Absolute), Color1);
                        Data[11 + (64 * MainPage.Define.NowProfile)] = 0x15;
                    }
                    else if (L.IsChecked == true)
                    {
                        MainPage.LabelSet.BackGround(LC, new Uri("pack://application:,,,/Resources/THERON/L2.png", UriKind.Absolute), Color1);
                        Data[9 + (64 * MainPage.Define.NowProfile)] = 0x25;
                    }
                    else if (B.IsChecked == true)
                    {
                        MainPage.LabelSet.BackGround(BC, new Uri("pack://application:,,,/Resources/THERON/BC2.png", UriKind.Absolute), Color1);
                        Data[10 + (64 * MainPage.Define.NowProfile)] = 0x15;
                    }
                    else if ((S.IsChecked == true) || (S.IsChecked == true))
                    {
                        MainPage.LabelSet.BackGround(SC, new Uri("pack://application:,,,/Resources/THERON/S2.png", UriKind.Absolute), Color1);
                        Data[12 + (64 * MainPage.Define.NowProfile)] = 0x15;
                    }
                }
                else if (((RadioButton)sender).Name == "C3")
                {
                    // C3 writes low digit 4 and shows image 7.
                    if (W.IsChecked == true)
                    {
                        MainPage.LabelSet.BackGround(WC, new Uri("pack://application:,,,/Resources/THERON/W7.png", UriKind.Absolute), Color1);
                        Data[11 + (64 * MainPage.Define.NowProfile)] = 0x14;
                    }
                    else if (L.IsChecked == true)
                    {
                        MainPage.LabelSet.BackGround(LC, new Uri("pack://application:,,,/Resources/THERON/L7.png", UriKind.Absolute), Color1);
                        Data[9 + (64 * MainPage.Define.NowProfile)] = 0x24;
                    }
                    else if (B.IsChecked == true)
                    {
                        MainPage.LabelSet.BackGround(BC, new Uri("pack://application:,,,/Resources/THERON/BC7.png", UriKind.Absolute), Color1);
                        Data[10 + (64 * MainPage.Define.NowProfile)] = 0x14;
                    }
                    else if ((S.IsChecked == true) || (S.IsChecked == true))
                    {
                        MainPage.LabelSet.BackGround(SC, new Uri("pack://application:,,,/Resources/THERON/S7.png", UriKind.Absolute), Color1);
                        Data[12 + (64 * MainPage.Define.NowProfile)] = 0x14;
                    }
                }
                else if (((RadioButton)sender).Name == "C4")
                {
                    // C4 writes low digit 6 and shows image 3.
                    if (W.IsChecked == true)
                    {
                        MainPage.LabelSet.BackGround(WC, new Uri("pack://application:,,,/Resources/THERON/W3.png", UriKind.Absolute), Color1);
                        Data[11 + (64 * MainPage.Define.NowProfile)] = 0x16;
                    }
                    else if (L.IsChecked == true)
                    {
                        MainPage.LabelSet.BackGround(LC, new Uri("pack://application:,,,/Resources/THERON/L3.png", UriKind.Absolute), Color1);
                        Data[9 + (64 * MainPage.Define.NowProfile)] = 0x26;
                    }
                    else if (B.IsChecked == true)
                    {
                        MainPage.LabelSet.BackGround(BC, new Uri("pack://application:,,,/Resources/THERON/BC3.png", UriKind.Absolute), Color1);
                        Data[10 + (64 * MainPage.Define.NowProfile)] = 0x16;
                    }
                    else if ((S.IsChecked == true) || (S.IsChecked == true))
                    {
                        MainPage.LabelSet.BackGround(SC, new Uri("pack://application:,,,/Resources/THERON/S3.png", UriKind.Absolute), Color1);
                        Data[12 + (64 * MainPage.Define.NowProfile)] = 0x16;

                    }
                }
                else if (((RadioButton)sender).Name == "C5")
                {
                    // C5 writes low digit 7 and shows image 5.
                    if (W.IsChecked == true)
                    {
                        MainPage.LabelSet.BackGround(WC, new Uri("pack://application:,,,/Resources/THERON/W5.png", UriKind.Absolute), Color1);
                        Data[11 + (64 * MainPage.Define.NowProfile)] = 0x17;
                    }
                    else if (L.IsChecked == true)
                    {
                        MainPage.LabelSet.BackGround(LC, new Uri("pack://application:,,,/Resources/THERON/L5.png", UriKind.Absolute), Color1);
                        Data[9 + (64 * MainPage.Define.NowProfile)] = 0x27;
                    }
                    else if (B.IsChecked == true)
                    {
                        MainPage.LabelSet.BackGround(BC, new Uri("pack://application:,,,/Resources/THERON/BC5.png", UriKind.Absolute), Color1);
                        Data[10 + (64 * MainPage.Define.NowProfile)] = 0x17;
                    }
                    else if ((S.IsChecked == true) || (S.IsChecked == true))
                    {
                        MainPage.LabelSet.BackGround(SC, new Uri("pack://application:,,,/Resources/THERON/S5.png", UriKind.Absolute), Color1);
                        Data[12 + (64 * MainPage.Define.NowProfile)] = 0x17;

                    }
                }
                else if (((RadioButton)sender).Name == "C6")
                {

                    // C6 writes low digit 3 and shows image 4.
                    if (W.IsChecked == true)
                    {
                        MainPage.LabelSet.BackGround(WC, new Uri("pack://application:,,,/Resources/THERON/W4.png", UriKind.Absolute), Color1);
                        Data[11 + (64 * MainPage.Define.NowProfile)] = 0x13;
                    }
                    else if (L.IsChecked == true)
                    {
                        MainPage.LabelSet.BackGround(LC, new Uri("pack://application:,,,/Resources/THERON/L4.png", UriKind.Absolute), Color1);
                        Data[9 + (64 * MainPage.Define.NowProfile)] = 0x23;
                    }
                    else if (B.IsChecked == true)
                    {
                        MainPage.LabelSet.BackGround(BC, new Uri("pack://application:,,,/Resources/THERON/BC4.png", UriKind.Absolute), Color1);
                        Data[10 + (64 * MainPage.Define.NowProfile)] = 0x13;
                    }
                    else if ((S.IsChecked == true) || (S.IsChecked == true))
                    {
                        MainPage.LabelSet.BackGround(SC, new Uri("pack://application:,,,/Resources/THERON/S4.png", UriKind.Absolute), Color1);
                        Data[12 + (64 * MainPage.Define.NowProfile)] = 0x13;

                    }
                }
                else if (((RadioButton)sender).Name == "C7")
                {
                    // C7 writes low digit 2 and shows image 6.
                    if (W.IsChecked == true)
                    {
                        MainPage.LabelSet.BackGround(WC, new Uri("pack://application:,,,/Resources/THERON/W6.png", UriKind.Absolute), Color1);
                        Data[11 + (64 * MainPage.Define.NowProfile)] = 0x12;
                    }
                    else if (L.IsChecked == true)
                    {
                        MainPage.LabelSet.BackGround(LC, new Uri("pack://application:,,,/Resources/THERON/L6.png", UriKind.Absolute), Color1);
                        Data[9 + (64 * MainPage.Define.NowProfile)] = 0x22;
                    }
                    else if (B.IsChecked == true)
                    {
                        MainPage.LabelSet.BackGround(BC, new Uri("pack://application:,,,/Resources/THERON/BC6.png", UriKind.Absolute), Color1);
                        Data[10 + (64 * MainPage.Define.NowProfile)] = 0x12;
                    }
                    else if ((S.IsChecked == true) || (S.IsChecked == true))
                    {
                        MainPage.LabelSet.BackGround(SC, new Uri("pack://application:,,,/Resources/THERON/S6.png", UriKind.Absolute), Color1);
                        Data[12 + (64 * MainPage.Define.NowProfile)] = 0x12;

                    }
                }
                else if (((RadioButton)sender).Name == "W")
                {
                    // W clears the outline images of the other three parts, then re-selects the
                    // mode button from byte 11: below 0x10 it re-checks WheelB, otherwise LOGOB.
                    // The false-then-true pair forces a Checked event whose nested run acts on W,
                    // since W is tried first. For example, 0x10 becomes 0x11 in the LOGOB default
                    // case, so the switch below then shows W1_line and checks C1.
                    BG.Background = null; SG.Background = null; LG.Background = null;
                    if (Data[11 + (64 * MainPage.Define.NowProfile)] < 0x10)
                    {
                        // In WheelB mode the nested run keeps the byte unchanged, because its high
                        // digit is already 0, and disables the option grid.
                        WheelB.IsChecked = false;
                        WheelB.IsChecked = true;
                    }
                    else
                    {
                        // The nested LOGOB run sets the fill image and may rewrite the byte before
                        // the switch reads it.
                        LOGOB.IsChecked = false;
                        LOGOB.IsChecked = true;
                    }
                    // Values 0x11 to 0x17 each show one outline image and check the C button that
                    // writes that value. Re-checking that button runs its C branch, which rewrites
                    // the same byte and sets its fill image. Values below 0x10 match no case, so
                    // in WheelB mode no C button is checked here.
                    switch (Data[11 + (64 * MainPage.Define.NowProfile)])
                    {
                        case 0x11:
                            MainPage.LabelSet.BackGround(WG, new Uri("pack://application:,,,/Resources/THERON/W1_line.png", UriKind.Absolute), Color1);
                            C1.IsChecked = false;
                            C1.IsChecked = true;
                            break;
                        case 0x12:
                            MainPage.LabelSet.BackGround(WG, new Uri("pack://application:,,,/Resources/THERON/W7_line.png", UriKind.Absolute), Color1);
                            C7.IsChecked = false;
                            C7.IsChecked = true;
                            break;
                        case 0x13:
                            MainPage.LabelSet.BackGround(WG, new Uri("pack://application:,,,/Resources/THERON/W6_line.png", UriKind.Absolute), Color1);
                            C6.IsChecked = false;
                            C6.IsChecked = true;
                            break;
                        case 0x14:
                            MainPage.LabelSet.BackGround(WG, new Uri("pack://application:,,,/Resources/THERON/W3_line.png", UriKind.Absolute), Color1);
                            C3.IsChecked = false;
                            C3.IsChecked = true;
                            break;
                        case 0x15:
                            MainPage.LabelSet.BackGround(WG, new Uri("pack://application:,,,/Resources/THERON/W2_line.png", UriKind.Absolute), Color1);
                            C2.IsChecked = false;
                            C2.IsChecked = true;
                            break;
                        case 0x16:
                            MainPage.LabelSet.BackGround(WG, new Uri("pack://application:,,,/Resources/THERON/W4_line.png", UriKind.Absolute), Color1);
                            C4.IsChecked = false;
                            C4.IsChecked = true;
                            break;
                        case 0x17:
                            MainPage.LabelSet.BackGround(WG, new Uri("pack://application:,,,/Resources/THERON/W5_line.png", UriKind.Absolute), Color1);
                            C5.IsChecked = false;
                            C5.IsChecked = true;
                            break;
                    }
                }
                else if ((((RadioButton)sender).Name == "S") || (((RadioButton)sender).Name == "S2"))
                {
                    // S and S2 share this branch. As in the W branch, it re-selects WheelB or
                    // LOGOB from byte 12. The nested handlers change the first checked part in W,
                    // L, B, S order, which is S only when W, L and B are all unchecked.
                    WG.Background = null; LG.Background = null; BG.Background = null;
                    if (Data[12 + (64 * MainPage.Define.NowProfile)] < 0x10)
                    {
                        WheelB.IsChecked = false;
                        WheelB.IsChecked = true;
                    }
                    else
                    {
                        LOGOB.IsChecked = false;
                        LOGOB.IsChecked = true;
                    }
                    // Reverse map for byte 12: 0x11→C1, 0x12→C7, 0x13→C6, 0x14→C3, 0x15→C2,
                    // 0x16→C4 and 0x17→C5.
                    switch (Data[12 + (64 * MainPage.Define.NowProfile)])
                    {
                        case 0x11:
                            MainPage.LabelSet.BackGround(SG, new Uri("pack://application:,,,/Resources/THERON/S1_line.png", UriKind.Absolute), Color1);
                            C1.IsChecked = false;
                            C1.IsChecked = true;
                            break;
                        case 0x12:
                            MainPage.LabelSet.BackGround(SG, new Uri("pack://application:,,,/Resources/THERON/S7_line.png", UriKind.Absolute), Color1);
                            C7.IsChecked = false;
                            C7.IsChecked = true;
                            break;
                        case 0x13:
                            MainPage.LabelSet.BackGround(SG, new Uri("pack://application:,,,/Resources/THERON/S6_line.png", UriKind.Absolute), Color1);
                            C6.IsChecked = false;
                            C6.IsChecked = true;
                            break;
                        case 0x14:
                            MainPage.LabelSet.BackGround(SG, new Uri("pack://application:,,,/Resources/THERON/S3_line.png", UriKind.Absolute), Color1);
                            C3.IsChecked = false;
                            C3.IsChecked = true;
                            break;
                        case 0x15:
                            MainPage.LabelSet.BackGround(SG, new Uri("pack://application:,,,/Resources/THERON/S2_line.png", UriKind.Absolute), Color1);
                            C2.IsChecked = false;
                            C2.IsChecked = true;
                            break;
                        case 0x16:
                            MainPage.LabelSet.BackGround(SG, new Uri("pack://application:,,,/Resources/THERON/S4_line.png", UriKind.Absolute), Color1);
                            C4.IsChecked = false;
                            C4.IsChecked = true;
                            break;
                        case 0x17:
                            MainPage.LabelSet.BackGround(SG, new Uri("pack://application:,,,/Resources/THERON/S5_line.png", UriKind.Absolute), Color1);
                            C5.IsChecked = false;
                            C5.IsChecked = true;
                            break;
                    }
                }
                else if (((RadioButton)sender).Name == "L")
                {
                    // L reads byte 9, whose LOGOB values are 0x21 to 0x27 rather than 0x11 to
                    // 0x17. The test against 0x10 still separates WheelB mode from LOGOB mode.
                    WG.Background = null; SG.Background = null; BG.Background = null;
                    if (Data[9 + (64 * MainPage.Define.NowProfile)] < 0x10)
                    {
                        WheelB.IsChecked = false;
                        WheelB.IsChecked = true;
                    }
                    else
                    {
                        LOGOB.IsChecked = false;
                        LOGOB.IsChecked = true;
                    }
                    // Same reverse map as W with 0x10 added: 0x21→C1, 0x22→C7, and so on up to
                    // 0x27→C5.
                    switch (Data[9 + (64 * MainPage.Define.NowProfile)])
                    {
                        case 0x21:
                            MainPage.LabelSet.BackGround(LG, new Uri("pack://application:,,,/Resources/THERON/L1_line.png", UriKind.Absolute), Color1);
                            C1.IsChecked = false;
                            C1.IsChecked = true;
                            break;
                        case 0x22:
                            MainPage.LabelSet.BackGround(LG, new Uri("pack://application:,,,/Resources/THERON/L7_line.png", UriKind.Absolute), Color1);
                            C7.IsChecked = false;
                            C7.IsChecked = true;
                            break;
                        case 0x23:
                            MainPage.LabelSet.BackGround(LG, new Uri("pack://application:,,,/Resources/THERON/L6_line.png", UriKind.Absolute), Color1);
                            C6.IsChecked = false;
                            C6.IsChecked = true;
                            break;
                        case 0x24:
                            MainPage.LabelSet.BackGround(LG, new Uri("pack://application:,,,/Resources/THERON/L3_line.png", UriKind.Absolute), Color1);
                            C3.IsChecked = false;
                            C3.IsChecked = true;
                            break;
                        case 0x25:
                            MainPage.LabelSet.BackGround(LG, new Uri("pack://application:,,,/Resources/THERON/L2_line.png", UriKind.Absolute), Color1);
                            C2.IsChecked = false;
                            C2.IsChecked = true;
                            break;
                        case 0x26:
                            MainPage.LabelSet.BackGround(LG, new Uri("pack://application:,,,/Resources/THERON/L4_line.png", UriKind.Absolute), Color1);
                            C4.IsChecked = false;
                            C4.IsChecked = true;
                            break;
                        case 0x27:
                            MainPage.LabelSet.BackGround(LG, new Uri("pack://application:,,,/Resources/THERON/L5_line.png", UriKind.Absolute), Color1);
                            C5.IsChecked = false;
                            C5.IsChecked = true;
                            break;
                    }
                }
                else if (((RadioButton)sender).Name == "B")
                {
                    // B works like W for byte 10, using the B outline images.
                    WG.Background = null; SG.Background = null; LG.Background = null;
                    if (Data[10 + (64 * MainPage.Define.NowProfile)] < 0x10)
                    {
                        WheelB.IsChecked = false;
                        WheelB.IsChecked = true;
                    }
                    else
                    {
                        LOGOB.IsChecked = false;
                        LOGOB.IsChecked = true;
                    }
                    // Same reverse map as for bytes 11 and 12; only the outline image names
                    // differ.
                    switch (Data[10 + (64 * MainPage.Define.NowProfile)])
                    {
                        case 0x11:
                            MainPage.LabelSet.BackGround(BG, new Uri("pack://application:,,,/Resources/THERON/B1_line.png", UriKind.Absolute), Color1);
                            C1.IsChecked = false;
                            C1.IsChecked = true;
                            break;
                        case 0x12:
                            MainPage.LabelSet.BackGround(BG, new Uri("pack://application:,,,/Resources/THERON/B7_line.png", UriKind.Absolute), Color1);
                            C7.IsChecked = false;
                            C7.IsChecked = true;
                            break;
                        case 0x13:
                            MainPage.LabelSet.BackGround(BG, new Uri("pack://application:,,,/Resources/THERON/B6_line.png", UriKind.Absolute), Color1);
                            C6.IsChecked = false;
                            C6.IsChecked = true;
                            break;
                        case 0x14:
                            MainPage.LabelSet.BackGround(BG, new Uri("pack://application:,,,/Resources/THERON/B3_line.png", UriKind.Absolute), Color1);
                            C3.IsChecked = false;
                            C3.IsChecked = true;
                            break;
                        case 0x15:
                            MainPage.LabelSet.BackGround(BG, new Uri("pack://application:,,,/Resources/THERON/B2_line.png", UriKind.Absolute), Color1);
                            C2.IsChecked = false;
                            C2.IsChecked = true;
                            break;
                        case 0x16:
                            MainPage.LabelSet.BackGround(BG, new Uri("pack://application:,,,/Resources/THERON/B4_line.png", UriKind.Absolute), Color1);
                            C4.IsChecked = false;
                            C4.IsChecked = true;
                            break;
                        case 0x17:
                            MainPage.LabelSet.BackGround(BG, new Uri("pack://application:,,,/Resources/THERON/B5_line.png", UriKind.Absolute), Color1);
                            C5.IsChecked = false;
                            C5.IsChecked = true;
                            break;

                    }
                }
                // Any Checked event handled after loading enables OK, including those that
                // Window_Loaded and a reload from WndProc raise. Window_Loaded turns OK off again
                // afterwards.
                OK.IsEnabled = true;
            }

        }

        /// <summary>
        /// Runs once IsLoaded is true. The window handle exists by now, so the WndProc hook can be
        /// attached. Setting B, S, W and L raises Checked only for buttons not already checked, and
        /// those events now reach LOGOB_Checked. OK is disabled last because LOGOB_Checked enables
        /// it, so OK stays off until a later Checked event.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            // From here on, WndProc sees this window's messages before WPF handles them.
            source.AddHook(new HwndSourceHook(WndProc));

            // Unlike initData, these assignments do not clear first, so a button that is already
            // checked raises no event.
            B.IsChecked = true;
            S.IsChecked = true;
            W.IsChecked = true;
            L.IsChecked = true;
            // Must come after the assignments above, since any Checked event they raise ends with
            // OK.IsEnabled set to true.
            OK.IsEnabled = false;
        }
    }
}
