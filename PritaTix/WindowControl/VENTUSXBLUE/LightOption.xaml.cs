using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace PritaTix.WindowControl.VENTUSXBLUE
{
    /// <summary>
    /// LightOption.xaml 的互動邏輯
    /// Also opened by the VENTUS X window (FVENTUSX), whose profile record has the same layout.
    /// </summary>
    public partial class LightOption : Window
    {
        byte[] Data, RawData;
        // True when the profile is in battle mode, tested as the main window's ShowDeviceSetting
        // does: bytes 23 and 25 both hold 3.
        bool Battle;
        private Point WindowMouseXY = new Point(0, 0);
        SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        public LightOption(byte[] Profile)
        {
            InitializeComponent();
            MainPage.Functions.PathUIString(MainG.Children);
            initData(Profile);
        }
        private void initData(byte[] Profile)
        {
            // Data and RawData are separate copies. Live edits change only Data, so RawData keeps
            // the state that CANCEL restores. This copy must finish before the toggling below,
            // because the handlers write into Data. Profile is the 78-byte reply of the current
            // profile; the two lights are its bytes 23 (logo) and 25 (wheel).
            Data = new byte[Profile.Length];
            RawData = new byte[Profile.Length];
            for (int i = 0; Data.Length > i; i++)
            {
                Data[i] = Profile[i];
                RawData[i] = Profile[i];
            }
            Battle = Data[23] == 0x03 && Data[25] == 0x03;
            // Each pair of assignments sets the opposite state first so that Checked or Unchecked
            // always fires, even when the box already holds the target state. The handler
            // therefore rewrites Data and sends the byte to the device. A nonzero byte ends up
            // checked, and zero ends up unchecked.
            if (Data[23] != 0)
            { LOGOB.IsChecked = false; LOGOB.IsChecked = true; }
            else
            { LOGOB.IsChecked = true; LOGOB.IsChecked = false; }
            if (Data[25] != 0)
            { WheelB.IsChecked = false; WheelB.IsChecked = true; }
            else
            { WheelB.IsChecked = true; WheelB.IsChecked = false; }
        }
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            #region WIN7 更新L
            // The main window forwards 0xA203 (profile changed on the mouse) and 0xA303 (level
            // changed) to its first owned window. Both reload the dialog from the shared
            // ProfileData. initData resends both bytes to the device and also overwrites RawData.
            // After a reload, CANCEL restores the reloaded values, not those present when the
            // dialog opened. handled is never set, so every message continues to normal
            // processing.
            if (Msg == 0x00FF)
            {
                switch ((int)wParam)
                {
                    case 0xA203:
                    case 0xA303:
                        initData(EEPROM.EEPROMAddress.ProfileData);
                        break;
                    default:
                        break;
                }
            }
            #endregion
            return IntPtr.Zero;
        }
        /// <summary>
        /// Marking the press as handled keeps it from bubbling up to the window's drag handler.
        /// </summary>
        private void OK_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// OK and CANCEL share these hover handlers, and both swap to the same ON image. The OFF
        /// image in MouseLeave restores them.
        /// </summary>
        private void OK_MouseEnter(object sender, MouseEventArgs e)
        {
            var Text = (Label)sender;
            if (Text.Name == "OK")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), Color1);
            }
            else if (Text.Name == "CANCEL")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), Color1);
            }
        }
        private void OK_MouseLeave(object sender, MouseEventArgs e)
        {
            var Text = (Label)sender;
            if (Text.Name == "OK")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), Color1);
            }
            else if (Text.Name == "CANCEL")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), Color1);
            }
        }
        private void OK_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var Text = (Label)sender;
            if (Text.Name == "OK")
            {
                // The new values are copied into the shared ProfileData and into the cache of the
                // active profile. Both arrays must already be allocated and at least Data.Length
                // long. If NowProfile is outside 0 to 4, only ProfileData changes. Nothing is sent
                // to the device here, because every change was already sent live.
                for (int i = 0; Data.Length > i; i++)
                {
                    EEPROM.EEPROMAddress.ProfileData[i] = Data[i];
                    switch (MainPage.Define.NowProfile)
                    {
                        case 0:
                            EEPROM.EEPROMAddress.Profile1Data[i] = Data[i];
                            break;
                        case 1:
                            EEPROM.EEPROMAddress.Profile2Data[i] = Data[i];
                            break;
                        case 2:
                            EEPROM.EEPROMAddress.Profile3Data[i] = Data[i];
                            break;
                        case 3:
                            EEPROM.EEPROMAddress.Profile4Data[i] = Data[i];
                            break;
                        case 4:
                            EEPROM.EEPROMAddress.Profile5Data[i] = Data[i];
                            break;
                        default:
                            break;
                    }
                }
                this.DialogResult = true;
            }
            else if (Text.Name == "CANCEL")
            {
                // Bytes 23 and 25 are restored from RawData with the same packets as a live
                // change. The 4-byte reply header is not part of the device map, so byte 23 is
                // device offset 0x13 and byte 25 is 0x15. Setting DialogResult closes the window,
                // and it requires the window to have been opened with ShowDialog.
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 15, 0x00, 0x13, RawData[23] }, MainPage.Define.MouseDevice, 9);
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 15, 0x00, 0x15, RawData[25] }, MainPage.Define.MouseDevice, 9);
                this.DialogResult = false;
            }
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Dragging works only from the top strip, less than 359 wide and 33 high, where the
            // title label sits. The check uses the point from the last MouseMove, which starts at
            // (0, 0). DragMove throws InvalidOperationException when the left button is no longer
            // down, and that case is ignored.
            try { if (WindowMouseXY.X < 359 && WindowMouseXY.Y < 33) { DragMove(); } }
            catch (InvalidOperationException) { }
        }
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            WindowMouseXY = Mouse.GetPosition(this);
        }
        /// <summary>
        /// Hovering a checkbox shows the connector image for its light. Leaving clears that image.
        /// </summary>
        private void WheelB_MouseEnter(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround(LinkI, new Uri("pack://application:,,,/Resources/VENTUSX/WheelLine.png", UriKind.Absolute), Color1);
        }
        private void WheelB_MouseLeave(object sender, MouseEventArgs e)
        { LinkI.Background = null; }
        private void LOGOB_MouseEnter(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround(LinkII, new Uri("pack://application:,,,/Resources/VENTUSX/LogoLine.png", UriKind.Absolute), Color1);
        }
        private void LOGOB_MouseLeave(object sender, MouseEventArgs e)
        { LinkII.Background = null; }
        /// <summary>
        /// Both checkboxes share this handler and branch on the x:Name, so renaming either box in
        /// the XAML silently stops its update. Checking stores the value the main window's
        /// BattleB handler uses: in normal mode 0x01 for the wheel at index 25 and 0x02 for the
        /// logo at index 23, in battle mode 0x03. The byte goes to the device at once, at offset
        /// index - 4.
        /// </summary>
        private void LOGOB_Checked(object sender, RoutedEventArgs e)
        {
            var bx = (CheckBox)sender;
            if (bx.Name == "WheelB")
            {
                bx.Content = MainPage.Language.ReturnToolTipMultiLan("Off");
                bx.ToolTip = bx.Content;
                Data[25] = Battle ? (byte)0x03 : (byte)0x01;
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 15, 0x00, 0x15, Data[25] }, MainPage.Define.MouseDevice, 9);
                Wheel.Background = null;
            }
            else if (bx.Name == "LOGOB")
            {
                bx.Content = MainPage.Language.ReturnToolTipMultiLan("Off");
                bx.ToolTip = bx.Content;
                Data[23] = Battle ? (byte)0x03 : (byte)0x02;
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 15, 0x00, 0x13, Data[23] }, MainPage.Define.MouseDevice, 9);
                Logo.Background = null;
            }
        }
        /// <summary>
        /// Unchecking writes 0 at the same index and sends the same packet as checking.
        /// </summary>
        private void LOGOB_Unchecked(object sender, RoutedEventArgs e)
        {
            var bx = (CheckBox)sender;
            if (bx.Name == "WheelB")
            {
                bx.Content = MainPage.Language.ReturnToolTipMultiLan("On");
                bx.ToolTip = bx.Content;
                Data[25] = 0x00;
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 15, 0x00, 0x15, Data[25] }, MainPage.Define.MouseDevice, 9);
            }
            else if (bx.Name == "LOGOB")
            {
                bx.Content = MainPage.Language.ReturnToolTipMultiLan("On");
                bx.ToolTip = bx.Content;
                Data[23] = 0x00;
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 15, 0x00, 0x13, Data[23] }, MainPage.Define.MouseDevice, 9);
            }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            #region WIN7 WM_Message
            // The hook is attached in Loaded because the window handle does not exist before the
            // window has been shown.
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            source.AddHook(WndProc);
            #endregion
        }
    }
}
