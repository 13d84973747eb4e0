using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interop;
using PritaTix.EEPROM;

namespace PritaTix.WindowControl.L10M
{
    /// <summary>
    /// LightOption.xaml 的互動邏輯
    /// </summary>
    public partial class LightOption : Window
    {
        /// <summary>
        /// Data is the working copy that the dialog edits, and it is written back only on OK.
        /// RawData receives the same bytes. Both have the length of the profile passed in.
        /// </summary>
        byte[] Data, RawData;
        /// <summary>
        /// This white brush is passed unchanged to every LabelSet.BackGround call.
        /// </summary>
        SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        /// <summary>
        /// Colour code (low nibble) written by the colour radios C1 to C7, in that order.
        /// </summary>
        readonly byte[] ColourCode = { 1, 5, 4, 6, 7, 3, 2 };

        private void PathUIString()
        {
            MainPage.Functions.PathUIString(MainG.Children);
        }
        /// <summary>
        /// Profile is copied, not kept, so edits do not reach the caller's array before OK.
        /// InitializeComponent must run first because PathUIString and initData use named elements.
        /// </summary>
        public LightOption(byte[] Profile)
        {

            this.InitializeComponent();

            PathUIString();
            initData(Profile);
        }

        /// <summary>
        /// Rebuilds both buffers from Profile and reselects the zones. It is also called from
        /// WndProc after a device read. Profile must hold at least 80 * NowProfile + 14 bytes,
        /// because offsets 11 to 13 of the current profile block are read.
        /// </summary>
        private void initData(byte[] Profile)
        {
            // The byte-by-byte copy keeps Data and RawData separate from the array that was passed
            // in.
            Data = new byte[Profile.Length];
            RawData = new byte[Profile.Length];
            for (int i = 0; Data.Length > i; i++)
            {
                Data[i] = Profile[i];
                RawData[i] = Profile[i];
            }
            // Normalises battle mode, which L10M's BattleB marks with high nibble 3 in bytes 11
            // to 13. The high nibbles are set as NormalB sets them, 2 for offset 11 and 1 for
            // offsets 12 and 13, and each low-nibble colour is kept: 0x35 becomes 0x25. Only Data
            // changes, so the shared profile sees this only after OK.
            if (Data[11 + (80 * MainPage.Define.NowProfile)] >= 48)
            {
                Data[11 + (80 * MainPage.Define.NowProfile)] = (byte)(0x20 | (Data[11 + (80 * MainPage.Define.NowProfile)] & 0x0F));
                Data[12 + (80 * MainPage.Define.NowProfile)] = (byte)(0x10 | (Data[12 + (80 * MainPage.Define.NowProfile)] & 0x0F));
                Data[13 + (80 * MainPage.Define.NowProfile)] = (byte)(0x10 | (Data[13 + (80 * MainPage.Define.NowProfile)] & 0x0F));
            }

            // Each zone is set to false and then true because assigning true to an already checked
            // RadioButton raises no Checked event. The order S, W, L leaves L selected in the
            // "Part" group. From the constructor the window is not loaded yet, so LOGOB_Checked
            // ignores these events. After a device reload they redraw each zone's preview in turn.
            S.IsChecked = false;
            W.IsChecked = false;
            L.IsChecked = false;
            S.IsChecked = true;
            W.IsChecked = true;
            L.IsChecked = true;
        }

        /// <summary>
        /// Message hook added in Window_Loaded. L10M's main window forwards message 255 to its
        /// first owned window; wParam 420 (0x1A4, a profile change) reloads the dialog from
        /// EEPROMAddress.ProfileData and replaces Data, so edits not yet confirmed with OK are
        /// dropped. The hook never sets handled and returns IntPtr.Zero.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {
            switch (Msg)
            {
                case 255:
                    switch (wParam.ToInt32())
                    {
                        case 420:
                            initData(EEPROMAddress.ProfileData);
                            break;
                    }
                    break;
            }
            return IntPtr.Zero;
        }
        /// <summary>
        /// Marks MouseDown handled at the OK and CANCEL labels. The button action itself runs on
        /// MouseLeftButtonUp.
        /// </summary>
        private void OK_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Hover image shared by OK and CANCEL.
        /// </summary>
        private void OK_MouseEnter(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), Color1);
        }

        private void OK_MouseLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), Color1);
        }

        /// <summary>
        /// OK copies the whole working buffer into the shared EEPROMAddress.ProfileData array in
        /// place; L10M's main window sends what differs from ProfileDataTemp on its own Apply or
        /// OK. Cancel leaves ProfileData untouched.
        /// </summary>
        private void OK_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            Label OK1 = (Label)sender;
            if (OK1.Name == "OK")
            {
                for (int i = 0; Data.Length > i; i++)
                {
                    EEPROMAddress.ProfileData[i] = Data[i];
                }
                DialogResult = true;
            }
            else if (OK1.Name == "CANCEL")
            {
                DialogResult = false;
            }
        }

        /// <summary>
        /// Updated on every MouseMove, so the drag test uses the position from the last move.
        /// </summary>
        private Point WindowMouseXY = new Point(0.0, 0.0);
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only a press inside the top-left strip, 359 by 33 pixels, starts a window drag.
                if (WindowMouseXY.X < 359 && WindowMouseXY.Y < 33)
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

        /// <summary>
        /// The checked zone: "L" (logo, offset 11), "S" (side, offset 12) or "W" (wheel, offset
        /// 13), as L10M.xaml.cs's NormalB and BattleB address them; "" when none is checked.
        /// </summary>
        private string Zone()
        {
            if (L.IsChecked == true) { return "L"; }
            else if (S.IsChecked == true) { return "S"; }
            else if (W.IsChecked == true) { return "W"; }
            return "";
        }
        /// <summary>
        /// Index of the zone's byte in Data for the current 80-byte profile block.
        /// </summary>
        private int ZoneByte(string Part)
        {
            return (Part == "L" ? 11 : (Part == "S" ? 12 : 13)) + (80 * MainPage.Define.NowProfile);
        }
        /// <summary>
        /// High nibble of a lit zone in normal mode: 2 for the logo, 1 for side and wheel.
        /// </summary>
        private int ZoneOn(string Part)
        {
            return (Part == "L") ? 0x20 : 0x10;
        }
        /// <summary>
        /// Draws the colour preview (and, when Line is true, the zone outline) for colour code
        /// Code from Resources/L10M/{zone}{code}.png and {zone}{code}_line.png.
        /// </summary>
        private void ShowColour(string Part, int Code, bool Line)
        {
            Label C = (Part == "L") ? LC : ((Part == "S") ? SC : WC);
            Label G = (Part == "L") ? LG : ((Part == "S") ? SG : WG);
            MainPage.LabelSet.BackGround(C, new Uri("pack://application:,,,/Resources/L10M/" + Part + Code + ".png", UriKind.Absolute), Color1);
            if (Line)
            {
                MainPage.LabelSet.BackGround(G, new Uri("pack://application:,,,/Resources/L10M/" + Part + Code + "_line.png", UriKind.Absolute), Color1);
            }
        }

        /// <summary>
        /// One Checked handler serves every radio button and dispatches on the control's Name.
        /// The zone bytes in the current 80-byte profile block are offset 11 for L, 12 for S and
        /// 13 for W. In each byte the high nibble is the on flag and the low nibble is the colour
        /// code 1 to 7. An off zone has high nibble 0; L uses 2 when on and the others use 1.
        /// </summary>
        private void LOGOB_Checked(object sender, RoutedEventArgs e)
        {
            // Checked events raised before Loaded are ignored, including those from initData in
            // the constructor. Window_Loaded raises the selection again once the window is loaded.
            if (this.IsLoaded == true)
            {
                string Name = ((RadioButton)sender).Name;
                string Part = Zone();
                if (Name == "WheelB")
                {
                    // Off clears the zone's previews and zeroes only the high nibble. The colour
                    // is kept, so turning the light back on restores it: 0x15 becomes 0x05.
                    C_GRID.IsEnabled = false;
                    if (Part != "")
                    {
                        ((Part == "L") ? LC : ((Part == "S") ? SC : WC)).Background = null;
                        ((Part == "L") ? LG : ((Part == "S") ? SG : WG)).Background = null;
                        Data[ZoneByte(Part)] = (byte)(Data[ZoneByte(Part)] & 0x0F);
                    }
                }
                else if (Name == "LOGOB")
                {
                    // On sets the zone's high nibble, keeps the colour and shows its preview. A
                    // low nibble outside 1 to 7, such as 0 from a blank byte, becomes colour 1,
                    // so the preview and the byte agree: W byte 0x05 becomes 0x15.
                    C_GRID.IsEnabled = true;
                    if (Part != "")
                    {
                        int Code = Data[ZoneByte(Part)] & 0x0F;
                        if (Code < 1 || Code > 7) { Code = 1; }
                        Data[ZoneByte(Part)] = (byte)(ZoneOn(Part) | Code);
                        ShowColour(Part, Code, true);
                    }
                }
                else if (Name.Length == 2 && Name[0] == 'C')
                {
                    // C1 to C7 write their colour code with the zone's on nibble.
                    int Code = ColourCode[Name[1] - '1'];
                    if (Part != "")
                    {
                        Data[ZoneByte(Part)] = (byte)(ZoneOn(Part) | Code);
                        ShowColour(Part, Code, false);
                    }
                }
                else
                {
                    // A zone radio: the other zones' outlines are cleared, the mode radio is set
                    // from the zone's high nibble (false then true forces its Checked event),
                    // and a lit zone re-checks its colour radio, which writes the same byte back
                    // and draws the preview.
                    if (Part != "L") { LG.Background = null; }
                    if (Part != "S") { SG.Background = null; }
                    if (Part != "W") { WG.Background = null; }
                    if (Data[ZoneByte(Part)] < 0x10)
                    {
                        WheelB.IsChecked = false;
                        WheelB.IsChecked = true;
                    }
                    else
                    {
                        LOGOB.IsChecked = false;
                        LOGOB.IsChecked = true;
                        int Code = Data[ZoneByte(Part)] & 0x0F;
                        RadioButton[] C = { C1, C2, C3, C4, C5, C6, C7 };
                        for (int i = 0; C.Length > i; i++)
                        {
                            if (ColourCode[i] == Code)
                            {
                                ShowColour(Part, Code, true);
                                C[i].IsChecked = false;
                                C[i].IsChecked = true;
                            }
                        }
                    }
                }
                // Any Checked event handled after load enables OK. Window_Loaded disables it again
                // after its own initial selection, so OK stays disabled until a later change.
                OK.IsEnabled = true;
            }

        }

        /// <summary>
        /// The hook is added here and not in the constructor because the window handle does not
        /// exist until the window is shown.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            source.AddHook(new HwndSourceHook(WndProc));

            // The zones are checked again now that IsLoaded is true, so LOGOB_Checked draws every
            // zone. L ends selected.
            S.IsChecked = true;
            W.IsChecked = true;
            L.IsChecked = true;
            // This must come after the zone checks, because each handled Checked event sets
            // OK.IsEnabled to true.
            OK.IsEnabled = false;
        }
    }
}
