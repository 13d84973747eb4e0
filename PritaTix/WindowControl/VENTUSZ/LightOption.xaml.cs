/*
 * Dialog that edits the lighting part of one device profile and previews each change live on the
 * device. The constructor samples a hue strip and copies the profile bytes into Data, the window's
 * working copy. initData turns those bytes into control states. The Checked, slider and text
 * handlers write user edits back into Data at fixed offsets from BaseAddress and push them out
 * through Functions.SetFeature, while a dispatcher timer animates the LOGO preview from the same
 * bytes. OK stores Data into EEPROM.EEPROMAddress.ProfileData and resends the first 160 bytes of
 * the profile; CANCEL resends the stored bytes.
 */
using MainPage;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using PritaTix.Properties;
using Point = System.Windows.Point;

namespace PritaTix.WindowControl.VENTUSZ
{
    /// <summary>
    /// LightOption.xaml 的互動邏輯
    /// </summary>
    public partial class LightOption : System.Windows.Window
    {
        /// <summary>
        /// Working copy of the whole profile buffer. Every edit lands here at offsets 4–54 past
        /// BaseAddress, and OK copies all of it into EEPROM.EEPROMAddress.ProfileData.
        /// </summary>
        byte[] Data;
        byte[] RawData;
        /// <summary>
        /// Last pointer position relative to the window. Window_MouseMove updates it and
        /// Window_MouseLeftButtonDown reads it to decide whether a press may drag the window.
        /// </summary>
        Point WindowMouseXY = new Point(0, 0);
        /// <summary>
        /// White brush passed to LabelSet.BackGround together with the OK and CANCEL hover images.
        /// </summary>
        SolidColorBrush Color1 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        /// <summary>
        /// Start of the active profile inside Data. Profiles are 256 bytes apart, so profile 2
        /// begins at 512. initData recomputes it, so a reload picks up a changed Define.NowProfile.
        /// </summary>
        int BaseAddress = 256 * Define.NowProfile;
        /// <summary>
        /// 168×168 picker image for the hue chosen on slider. slider_ValueChanged redraws it, and
        /// the colorbg handlers read colours back from it pixel by pixel.
        /// </summary>
        Bitmap ColorBitmap1 = new Bitmap(168, 168);
        byte[] colorarray = new byte[651];
        /// <summary>
        /// Drives the LOGO preview animation. Window_Loaded starts it, Window_Closing stops it, and
        /// SpeedSlider_ValueChanged sets its interval.
        /// </summary>
        System.Windows.Threading.DispatcherTimer ShowLEDMode = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Direction of the LEDCount ramp: true counts up, false counts down.
        /// </summary>
        bool LedReverse = true;
        /// <summary>
        /// LEDCount ramps 0→62→0, one step per tick, and scales preview brightness as LEDCount/62.
        /// LEDLoop is the spectrum phase; the tick handler keeps it within 0..5.
        /// </summary>
        byte LEDCount = 0; byte LEDLoop = 0;

        /// <summary>
        /// GDI call that releases the HBITMAP Bitmap.GetHbitmap creates for each picker redraw.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Hands the root grid's children to Functions.PathUIString. The constructor calls it after
        /// InitializeComponent, so the controls already exist.
        /// </summary>
        private void PathUIString()
        {
            Functions.PathUIString(MainG.Children);
        }

        /// <summary>
        /// Profile must hold at least BaseAddress + 160 bytes, because OK and CANCEL address
        /// offsets up to 159 past the profile start. The hue table is filled before initData
        /// because the controls initData sets lead into FindColorPoint and slider_ValueChanged,
        /// which read colorarray.
        /// </summary>
        public LightOption(byte[] Profile)
        {
            this.InitializeComponent();
            // The tick handler is attached here, but the timer only starts in Window_Loaded, after
            // the window has its handle and its initial values.
            ShowLEDMode.Tick += ShowLEDMode_Tick;
            // Samples row 2 of the colorbar image at x = 0..216, so the resource must be at least
            // 217 pixels wide and 3 tall.
            for (int I = 0; I < 217; I++)
            {
                colorarray[I * 3] = Properties.Resources.colorbar.GetPixel(I, 2).R;
                colorarray[1 + I * 3] = Properties.Resources.colorbar.GetPixel(I, 2).G;
                colorarray[2 + I * 3] = Properties.Resources.colorbar.GetPixel(I, 2).B;
            }
            PathUIString();
            initData(Profile);
        }

        /// <summary>
        /// Redraws the LOGO preview for the current mode byte (offset 19), then advances the
        /// animation counters. Modes other than 0, 1, 2 and 4 leave the background as it is.
        /// </summary>
        private void ShowLEDMode_Tick(object sender, EventArgs e)
        {
            byte RGBMode = this.Data[19 + this.BaseAddress];

            switch (RGBMode)
            {
                // Mode 0 previews the light as black.
                case 0:
                    LOGO.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
                    break;
                // Mode 1 shows colour 1 (bytes 29–31) steadily.
                case 1:
                    LOGO.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, this.Data[29 + this.BaseAddress], this.Data[30 + this.BaseAddress], this.Data[31 + this.BaseAddress]));
                    break;
                case 2:
                    // Mode 2 scales colour 1 by LEDCount/62. With colour (200,100,0) and LEDCount
                    // 31 the preview is (100,50,0); at 62 it is full colour and at 0 it is black.
                    LOGO.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)(this.Data[29 + this.BaseAddress] * ((double)this.LEDCount / 62)), (byte)(this.Data[30 + this.BaseAddress] * ((double)this.LEDCount / 62)), (byte)(this.Data[31 + this.BaseAddress] * ((double)this.LEDCount / 62))));
                    break;
                case 4:
                    // Mode 4 ignores the stored colours and cycles a hue wheel, with LEDLoop
                    // choosing which channel ramps.
                    RGBMode = this.LEDLoop;

                    {
                        switch (RGBMode)
                        {
                            case 0:
                                // Phase 0 runs while LEDCount rises: red stays full and blue fades
                                // in, going from red to magenta.
                                LOGO.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, (byte)(255 * ((double)this.LEDCount / 62))));
                                break;
                            case 1:
                                // Phase 1 runs while LEDCount falls, so red fades out under full
                                // blue, going from magenta to blue.
                                LOGO.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)(255 * ((double)this.LEDCount / 62)), 0, 255));
                                break;
                            case 2:
                                // Phase 2, rising: green fades in over full blue, going from blue
                                // to cyan.
                                LOGO.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, (byte)(255 * ((double)this.LEDCount / 62)), 255));
                                break;
                            case 3:
                                // Phase 3, falling: blue fades out under full green, going from
                                // cyan to green.
                                LOGO.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 255, (byte)(255 * ((double)this.LEDCount / 62))));
                                break;
                            case 4:
                                // Phase 4, rising: red fades in over full green, going from green
                                // to yellow.
                                LOGO.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)(255 * ((double)this.LEDCount / 62)), 255, 0));
                                break;
                            case 5:
                                // Phase 5, falling: green fades out under full red, going from
                                // yellow back to red, after which LEDLoop returns to 0.
                                LOGO.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, (byte)(255 * ((double)this.LEDCount / 62)), 0));
                                break;
                        }
                    }
                    break;
            }

            // The phase advance runs in every mode and happens before LEDCount moves. Even phases
            // end when the upward ramp reaches 61, odd phases when the downward ramp reaches 0,
            // and phase 5 wraps to 0. LEDCount also passes 61 on its way down, so a phase only
            // changes at the end it waits for. Example: phase 0 at count 61 becomes 1 and the
            // count goes to 62. It then falls back through 61 in phase 1, which ignores that value
            // until the count hits 0.
            RGBMode = this.LEDLoop;
            switch (RGBMode)
            {
                case 0:

                case 2:

                case 4:
                    if (this.LEDCount == 61) this.LEDLoop++;
                    break;

                case 1:

                case 3:
                    if (this.LEDCount == 0) this.LEDLoop++;
                    break;

                case 5:
                    if (this.LEDCount == 0) this.LEDLoop = 0;
                    break;
            }
            // Bounce: counting up stops once the count reaches 62 (above 61), and counting down
            // stops at 0. One full up-and-down sweep therefore takes 124 ticks, and each spectrum
            // phase lasts about half a sweep, so the six-phase wheel takes roughly three sweeps.
            if (this.LedReverse)
            {
                this.LEDCount++;
                if (this.LEDCount > 61)
                {
                    this.LedReverse = false;
                }
            }
            else
            {
                this.LEDCount -= 1;
                if (this.LEDCount == 0)
                {
                    this.LedReverse = true;
                }
            }
        }

        /// <summary>
        /// Loads Profile into the working copies and puts the mode buttons, sliders and text boxes
        /// into the state the bytes describe. It runs from the constructor and again from WndProc
        /// when the stored data is refreshed, so it overwrites any unsaved edits in Data.
        /// </summary>
        private void initData(byte[] Profile)
        {
            this.BaseAddress = 256 * Define.NowProfile;

            this.Data = new byte[Profile.Length];
            this.RawData = new byte[Profile.Length];
            // The arrays are separate from Profile, so edits made in this window leave the
            // caller's buffer unchanged until OK copies them into
            // EEPROM.EEPROMAddress.ProfileData.
            for (int I = 0; I < this.Data.Length; I++)
            {
                this.Data[I] = Profile[I];
                this.RawData[I] = Profile[I];
            }

            // Byte 19 is the lighting mode, matching the values LinkB_Checked writes: 0 off, 1
            // static, 2 pulse, 4 spectrum. Any other value selects the static button.
            if (this.Data[19 + this.BaseAddress] == 0)
            {
                this.Off.IsChecked = true;
            }
            else if (this.Data[19 + this.BaseAddress] == 1)
            {
                this.StaticR.IsChecked = true;
                // Brightness bytes span 0–255 and the slider 0–10, in steps of 25.5. Byte 255
                // gives 10 and byte 102 gives 4.
                this.BrightSlider.Value = ((double)this.Data[20 + this.BaseAddress]) / 25.5;
                LOGO.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, this.Data[29 + this.BaseAddress], this.Data[30 + this.BaseAddress], this.Data[31 + this.BaseAddress]));
                // RGBText holds colour 1 as six hex digits; bytes 255, 128, 0 give FF8000.
                this.RGBText.Text = this.Data[29 + this.BaseAddress].ToString("X2") + this.Data[30 + this.BaseAddress].ToString("X2") + this.Data[31 + this.BaseAddress].ToString("X2");
            }
            else if (this.Data[19 + this.BaseAddress] == 2)
            {
                this.BrightSlider.Value = ((double)this.Data[21 + this.BaseAddress]) / 25.5;
                // Speed bytes store the slider value times 3, and integer division recovers it.
                // Byte 60 gives 20, and byte 62 also gives 20.
                this.SpeedSlider.Value = this.Data[22 + this.BaseAddress] / 3;
                // Byte 28 is the number of pulse colours. A count of exactly one means the default
                // pulse; any other count means the custom one.
                if (this.Data[28 + this.BaseAddress] == 1)
                {
                    this.Default.IsChecked = true;
                }
                else
                {
                    this.Custom.IsChecked = true;
                }
                this.RGBText.Text = this.Data[29 + this.BaseAddress].ToString("X2") + this.Data[30 + this.BaseAddress].ToString("X2") + this.Data[31 + this.BaseAddress].ToString("X2");
                this.PulseR.IsChecked = true;
            }
            else if (this.Data[19 + this.BaseAddress] == 4)
            {
                // Spectrum keeps its own speed (54) and brightness (53) bytes, separate from the
                // pulse bytes at 22 and 21.
                this.SpeedSlider.Value = this.Data[54 + this.BaseAddress] / 3;
                this.BrightSlider.Value = ((double)this.Data[53 + this.BaseAddress]) / 25.5;
                this.SpectrumR.IsChecked = true;
            }
            else
            {
                this.StaticR.IsChecked = true;
            }
            // Bytes 4–5 are a little-endian count of 512 ms units, shown in minutes. 1171 units =
            // 1171 × 512 ms ≈ 599.6 s ≈ 9.99 min, shown as 10.
            this.STime.Text = Math.Round((this.Data[4 + this.BaseAddress] + this.Data[5 + this.BaseAddress] * 256) * 512 / 1000.0 / 60.0, 0).ToString();
        }

        /// <summary>
        /// Window message hook installed in Window_Loaded. When a message with number 255 and
        /// wParam 41475 arrives, it reloads the form from EEPROM.EEPROMAddress.ProfileData. handled
        /// is never set, so every message still goes on to the default processing.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, Int32 Msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {
            if (((Msg == 255) && (((int)wParam) == 41475)))
            {
                this.initData(EEPROM.EEPROMAddress.ProfileData);
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Marks the press on OK or CANCEL as handled, so the routed event stops before it reaches
        /// ancestors such as the window's own mouse-down handler.
        /// </summary>
        private void OK_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Hover highlight for the OK and CANCEL labels, chosen by control name; any other label is
        /// ignored.
        /// </summary>
        private void OK_MouseEnter(object sender, MouseEventArgs e)
        {
            Label L1 = (Label)sender;
            if (L1.Name == "OK")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), Color1);
            }
            else if (L1.Name == "CANCEL")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), Color1);
            }
        }

        /// <summary>
        /// Restores the unlit button image when the pointer leaves OK or CANCEL.
        /// </summary>
        private void OK_MouseLeave(object sender, MouseEventArgs e)
        {
            Label L1 = (Label)sender;
            if (L1.Name == "OK")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), Color1);
            }
            else if (L1.Name == "CANCEL")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), Color1);
            }
        }

        /// <summary>
        /// Commits or discards the edits when the button is released, routed by label name.
        /// </summary>
        private void OK_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Label L1 = (Label)sender;
            if (L1.Name == "OK")
            {
                int sleepTime;
                // A blank or non-numeric sleep time leaves bytes 4–5 unchanged.
                if (int.TryParse(this.STime.Text, out sleepTime))
                {
                    // Converts minutes to 512 ms units, truncated and capped at 65535 so the value
                    // fits two bytes (about 559 minutes at most). The long arithmetic keeps large
                    // minute counts from overflowing int. Example: 10 min → 600000 / 512 = 1171,
                    // stored as low byte 147 and high byte 4.
                    long units = Math.Min((long)sleepTime * 1000 * 60 / 512, 65535);
                    this.Data[4 + this.BaseAddress] = (Byte)(units % 256);
                    this.Data[5 + this.BaseAddress] = (Byte)(units / 256);
                }
                // The whole buffer, with every profile, is copied into the shared store, not just
                // the active profile.
                for (int I = 0; I < this.Data.Length; I++)
                {
                    EEPROM.EEPROMAddress.ProfileData[I] = this.Data[I];
                }
                // CommandDelay is set to 3 for the 160-report burst and back to 10 once it
                // finishes.
                Define.CommandDelay = 3;
                for (int I = 0; I < 160; I++)
                {
                    // One report per byte. Index 4 carries the offset within the profile (0–159,
                    // without BaseAddress) and index 5 carries the value.
                    byte[] TempBuf = new byte[10];
                    TempBuf[1] = 196; TempBuf[2] = 15;
                    TempBuf[4] = (byte)I;
                    TempBuf[5] = this.Data[I + this.BaseAddress];
                    Functions.SetFeature(TempBuf, Define.MouseDevice, 9);
                }
                Define.CommandDelay = 10;
                // Setting DialogResult closes a window opened with ShowDialog and returns true to
                // the caller.
                DialogResult = true;
            }
            else if (L1.Name == "CANCEL")
            {
                // Cancel resends the saved bytes from EEPROM.EEPROMAddress.ProfileData. This
                // undoes the previews the sliders and colour fields already sent to the device,
                // and Data is dropped with the window.
                Define.CommandDelay = 3;
                for (int I = 0; I < 160; I++)
                {
                    byte[] TempBuf = new byte[10];
                    TempBuf[1] = 196; TempBuf[2] = 15;
                    TempBuf[4] = (byte)I;
                    TempBuf[5] = EEPROM.EEPROMAddress.ProfileData[I + this.BaseAddress];
                    Functions.SetFeature(TempBuf, Define.MouseDevice, 9);
                }
                Define.CommandDelay = 10;
                DialogResult = false;
            }
        }

        /// <summary>
        /// Drags the window only when the last recorded pointer position is inside the top strip (x
        /// &lt; 359, y &lt; 33). DragMove throws InvalidOperationException when the left button is
        /// not down, and that exception is ignored here.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if ((this.WindowMouseXY.X < 359) & (this.WindowMouseXY.Y < 33))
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
            this.WindowMouseXY = Mouse.GetPosition(this);
        }

        /// <summary>
        /// Snaps brightness to whole steps and stores it in the byte of the selected mode: static
        /// 20, pulse 21, spectrum 53. Assigning the rounded Value raises this handler again with an
        /// integral value. Example: slider 3.6 → 4 → byte (Byte)(4 × 25.5) = 102. The steps map
        /// 1→25, 5→127 and 10→255.
        /// </summary>
        private void BrightSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                this.BrightSlider.Value = Math.Round(this.BrightSlider.Value, 0);

                // Writes only while the window is active, so values assigned during construction
                // do not rewrite the bytes they were read from.
                if (this.IsActive)
                {
                    if (this.StaticR.IsChecked.Value)
                    {
                        this.Data[20 + this.BaseAddress] = (Byte)(this.BrightSlider.Value * 25.5);
                    }
                    else if (this.PulseR.IsChecked.Value)
                    {
                        this.Data[21 + this.BaseAddress] = (Byte)(this.BrightSlider.Value * 25.5);
                    }
                    else if (this.SpectrumR.IsChecked.Value)
                    {
                        this.Data[53 + this.BaseAddress] = (Byte)(this.BrightSlider.Value * 25.5);
                    }
                    this.OK.IsEnabled = true;
                }

                // Pushes offsets 29–49 of the profile to the device, whether or not a byte was
                // written above.
                Define.CommandDelay = 3;
                for (int I = 29; I < 50; I++)
                {
                    byte[] TempBuf = new byte[10];
                    TempBuf[1] = 196; TempBuf[2] = 15;
                    TempBuf[4] = (byte)I;
                    TempBuf[5] = this.Data[I + this.BaseAddress];
                    Functions.SetFeature(TempBuf, Define.MouseDevice, 9);
                }
                Define.CommandDelay = 10;
                this.OK.IsEnabled = true;
            }
            catch (SystemException)
            {

            }
        }

        /// <summary>
        /// While the window is active, snaps speed to a whole number and stores it for the current
        /// mode. Pulse writes byte 22 as speed × 3 and byte 23 as 0. It also writes speed × 5 as a
        /// little-endian 16-bit value twice, in 24–25 and in 26–27: speed 60 gives 180, then 300 =
        /// 44 + 1 × 256. Spectrum writes only byte 54.
        /// </summary>
        private void SpeedSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.IsActive)
            {
                this.SpeedSlider.Value = Math.Round(this.SpeedSlider.Value, 0);
                if (this.PulseR.IsChecked.Value)
                {
                    this.Data[22 + this.BaseAddress] = (Byte)(this.SpeedSlider.Value * 3);
                    this.Data[23 + this.BaseAddress] = 0;
                    this.Data[24 + this.BaseAddress] = (Byte)(this.SpeedSlider.Value * 5 % 256);
                    this.Data[25 + this.BaseAddress] = (Byte)(this.SpeedSlider.Value * 5 / 256);
                    this.Data[26 + this.BaseAddress] = (Byte)(this.SpeedSlider.Value * 5 % 256);
                    this.Data[27 + this.BaseAddress] = (Byte)(this.SpeedSlider.Value * 5 / 256);

                    // Sec shows speed multiplied by the number of pulse colours; speed 20 with 3
                    // colours shows 60.
                    this.Sec.Content = this.SpeedSlider.Value * this.Data[28 + this.BaseAddress];
                }
                else if (this.SpectrumR.IsChecked.Value)
                {
                    this.Data[54 + this.BaseAddress] = (Byte)(this.SpeedSlider.Value * 3);
                }

                Define.CommandDelay = 3;
                for (int I = 29; I < 50; I++)
                {
                    byte[] TempBuf = new byte[10];
                    TempBuf[1] = 196; TempBuf[2] = 15;
                    TempBuf[4] = (byte)I;
                    TempBuf[5] = this.Data[I + this.BaseAddress];
                    Functions.SetFeature(TempBuf, Define.MouseDevice, 9);
                }
                Define.CommandDelay = 10;

                this.OK.IsEnabled = true;
            }
            // Runs even while the window is inactive, so a speed set before the window is shown
            // still paces the preview. The interval is 5 ms per step: speed 20 gives a 100 ms
            // tick, and a full 124-tick sweep then takes 12.4 s.
            this.ShowLEDMode.Interval = new TimeSpan(0, 0, 0, 0, (int)(5 * this.SpeedSlider.Value));
        }

        /// <summary>
        /// Appends a pulse colour, up to 8. The new slot at 29 + count × 3 starts as a copy of
        /// colour 1. With 2 colours, the copy goes to bytes 35–37 and the count becomes 3; the
        /// redraw then shows one more marker.
        /// </summary>
        private void ADDST_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.Data[28 + this.BaseAddress] < 8)
                {
                    this.Data[this.BaseAddress + 29 + this.Data[28 + this.BaseAddress] * 3] = this.Data[this.BaseAddress + 29];
                    this.Data[this.BaseAddress + 30 + this.Data[28 + this.BaseAddress] * 3] = this.Data[this.BaseAddress + 30];
                    this.Data[this.BaseAddress + 31 + this.Data[28 + this.BaseAddress] * 3] = this.Data[this.BaseAddress + 31];
                }
            }
            catch (SystemException) { }

            // The count check is repeated outside the try, so the increment still happens if the
            // copy threw.
            if (this.Data[28 + this.BaseAddress] < 8)
            {
                this.Data[28 + this.BaseAddress]++;
            }

            this.ShowCustomPulse();
        }

        /// <summary>
        /// Removes the checked colour by sliding every later triple down three bytes within 29–52.
        /// Each loop is 3 shorter than the one before, so the last byte read is always 52. Example:
        /// with C2 checked, bytes 35–52 move to 32–49 and 50–52 keep their old values. With C8
        /// checked nothing moves and only the count drops. The count never goes below 1.
        /// </summary>
        private void DELST_Click(object sender, RoutedEventArgs e)
        {
            if (this.C1.IsChecked.Value)
            {
                for (int I = 0; I < 21; I++)
                {
                    this.Data[this.BaseAddress + 29 + I] = this.Data[this.BaseAddress + 32 + I];
                }
            }
            else if (this.C2.IsChecked.Value)
            {
                for (int I = 0; I < 18; I++)
                {
                    this.Data[this.BaseAddress + 32 + I] = this.Data[this.BaseAddress + 35 + I];
                }
            }
            else if (this.C3.IsChecked.Value)
            {
                for (int I = 0; I < 15; I++)
                {
                    this.Data[this.BaseAddress + 35 + I] = this.Data[this.BaseAddress + 38 + I];
                }
            }
            else if (this.C4.IsChecked.Value)
            {
                for (int I = 0; I < 12; I++)
                {
                    this.Data[this.BaseAddress + 38 + I] = this.Data[this.BaseAddress + 41 + I];
                }
            }
            else if (this.C5.IsChecked.Value)
            {
                for (int I = 0; I < 9; I++)
                {
                    this.Data[this.BaseAddress + 41 + I] = this.Data[this.BaseAddress + 44 + I];
                }
            }
            else if (this.C6.IsChecked.Value)
            {
                for (int I = 0; I < 6; I++)
                {
                    this.Data[this.BaseAddress + 44 + I] = this.Data[this.BaseAddress + 47 + I];
                }
            }
            else if (this.C7.IsChecked.Value)
            {
                for (int I = 0; I < 3; I++)
                {
                    this.Data[this.BaseAddress + 47 + I] = this.Data[this.BaseAddress + 50 + I];
                }
            }

            if (this.Data[28 + this.BaseAddress] > 1)
            {
                this.Data[28 + this.BaseAddress]--;
            }
            this.ShowCustomPulse();
        }

        /// <summary>
        /// Rebuilds the pulse editor from byte 28, the colour count n. It shows and enables markers
        /// C1..Cn, hides the rest and centres marker k at 328 × (2k − 1) / (2n) on the bar. It then
        /// builds the PulseBar gradient. A count outside 1–8 leaves the markers as they are and
        /// assigns an empty gradient.
        /// </summary>
        private void ShowCustomPulse()
        {
            GradientStopCollection myGradientStopCollection = new GradientStopCollection();
            // Sec follows the colour count as well as the speed.
            this.Sec.Content = this.SpeedSlider.Value * this.Data[28 + this.BaseAddress];

            // Keeps the Default/Custom choice in line with the count, so adding a second colour
            // switches to Custom.
            if (this.Data[28 + this.BaseAddress] == 1)
            {
                this.Default.IsChecked = true;
            }
            else
            {
                this.Custom.IsChecked = true;
            }

            switch (this.Data[28 + this.BaseAddress])
            {
                case 1:
                    this.C1.IsEnabled = true; this.C2.IsEnabled = false; this.C3.IsEnabled = false; this.C4.IsEnabled = false; this.C5.IsEnabled = false; this.C6.IsEnabled = false; this.C7.IsEnabled = false; this.C8.IsEnabled = false;
                    this.C1.Visibility = Visibility.Visible; this.C2.Visibility = Visibility.Hidden; this.C3.Visibility = Visibility.Hidden; this.C4.Visibility = Visibility.Hidden; this.C5.Visibility = Visibility.Hidden; this.C6.Visibility = Visibility.Hidden; this.C7.Visibility = Visibility.Hidden; this.C8.Visibility = Visibility.Hidden;
                    // One colour: the marker sits at the bar centre, 164 of 328.
                    this.C1.Margin = new Thickness(164 - this.C1.Width / 2, 0, 0, 0);

                    // Each colour owns a 1/n slice of the gradient. It peaks at the slice centre
                    // (2k − 1)/(2n) and fades to black at both slice edges, and the black stop at
                    // each inner edge is added twice. For n = 1: black at 0, colour 1 at 0.5,
                    // black at 1.
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 0));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[29 + this.BaseAddress], this.Data[30 + this.BaseAddress], this.Data[31 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress])));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1));
                    break;
                case 2:
                    this.C1.IsEnabled = true; this.C2.IsEnabled = true; this.C3.IsEnabled = false; this.C4.IsEnabled = false; this.C5.IsEnabled = false; this.C6.IsEnabled = false; this.C7.IsEnabled = false; this.C8.IsEnabled = false;
                    this.C1.Visibility = Visibility.Visible; this.C2.Visibility = Visibility.Visible; this.C3.Visibility = Visibility.Hidden; this.C4.Visibility = Visibility.Hidden; this.C5.Visibility = Visibility.Hidden; this.C6.Visibility = Visibility.Hidden; this.C7.Visibility = Visibility.Hidden; this.C8.Visibility = Visibility.Hidden;
                    // Two colours: the markers are centred at 82 and 246, a quarter and three
                    // quarters of 328.
                    this.C1.Margin = new Thickness(82 - this.C1.Width / 2, 0, 0, 0);
                    this.C2.Margin = new Thickness(246 - this.C2.Width / 2, 0, 0, 0);

                    // For n = 2 the stops are black at 0, colour 1 at 0.25, black at 0.5 (twice),
                    // colour 2 at 0.75 and black at 1. These line up with the marker centres
                    // 82/328 and 246/328.
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 0));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[29 + this.BaseAddress], this.Data[30 + this.BaseAddress], this.Data[31 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress])));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 2));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 2));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[32 + this.BaseAddress], this.Data[33 + this.BaseAddress], this.Data[34 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 3));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1));
                    break;
                case 3:
                    this.C1.IsEnabled = true; this.C2.IsEnabled = true; this.C3.IsEnabled = true; this.C4.IsEnabled = false; this.C5.IsEnabled = false; this.C6.IsEnabled = false; this.C7.IsEnabled = false; this.C8.IsEnabled = false;
                    this.C1.Visibility = Visibility.Visible; this.C2.Visibility = Visibility.Visible; this.C3.Visibility = Visibility.Visible; this.C4.Visibility = Visibility.Hidden; this.C5.Visibility = Visibility.Hidden; this.C6.Visibility = Visibility.Hidden; this.C7.Visibility = Visibility.Hidden; this.C8.Visibility = Visibility.Hidden;
                    // Three colours: the centres are 328/6 ≈ 54.67, then 164 and ≈ 273.33.
                    this.C1.Margin = new Thickness(54.666666666666664 - this.C1.Width / 2, 0, 0, 0);
                    this.C2.Margin = new Thickness(164 - this.C2.Width / 2, 0, 0, 0);
                    this.C3.Margin = new Thickness(273.3333333333333 - this.C3.Width / 2, 0, 0, 0);

                    // For n = 3 the colours from bytes 29–31, 32–34 and 35–37 peak at 1/6, 3/6 and
                    // 5/6.
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 0));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[29 + this.BaseAddress], this.Data[30 + this.BaseAddress], this.Data[31 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress])));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 2));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 2));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[32 + this.BaseAddress], this.Data[33 + this.BaseAddress], this.Data[34 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 3));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 4));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 4));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[35 + this.BaseAddress], this.Data[36 + this.BaseAddress], this.Data[37 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 5));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1));
                    break;
                case 4:
                    this.C1.IsEnabled = true; this.C2.IsEnabled = true; this.C3.IsEnabled = true; this.C4.IsEnabled = true; this.C5.IsEnabled = false; this.C6.IsEnabled = false; this.C7.IsEnabled = false; this.C8.IsEnabled = false;
                    this.C1.Visibility = Visibility.Visible; this.C2.Visibility = Visibility.Visible; this.C3.Visibility = Visibility.Visible; this.C4.Visibility = Visibility.Visible; this.C5.Visibility = Visibility.Hidden; this.C6.Visibility = Visibility.Hidden; this.C7.Visibility = Visibility.Hidden; this.C8.Visibility = Visibility.Hidden;
                    // Four colours: spacing 82, first centre 41.
                    this.C1.Margin = new Thickness(41 - this.C1.Width / 2, 0, 0, 0);
                    this.C2.Margin = new Thickness(123 - this.C2.Width / 2, 0, 0, 0);
                    this.C3.Margin = new Thickness(205 - this.C3.Width / 2, 0, 0, 0);
                    this.C4.Margin = new Thickness(287 - this.C4.Width / 2, 0, 0, 0);

                    // Stops fall every 1/8, and colour 4 (bytes 38–40) peaks at 7/8.
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 0));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[29 + this.BaseAddress], this.Data[30 + this.BaseAddress], this.Data[31 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress])));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 2));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 2));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[32 + this.BaseAddress], this.Data[33 + this.BaseAddress], this.Data[34 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 3));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 4));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 4));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[35 + this.BaseAddress], this.Data[36 + this.BaseAddress], this.Data[37 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 5));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 6));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 6));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[38 + this.BaseAddress], this.Data[39 + this.BaseAddress], this.Data[40 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 7));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1));
                    break;
                case 5:
                    this.C1.IsEnabled = true; this.C2.IsEnabled = true; this.C3.IsEnabled = true; this.C4.IsEnabled = true; this.C5.IsEnabled = true; this.C6.IsEnabled = false; this.C7.IsEnabled = false; this.C8.IsEnabled = false;
                    this.C1.Visibility = Visibility.Visible; this.C2.Visibility = Visibility.Visible; this.C3.Visibility = Visibility.Visible; this.C4.Visibility = Visibility.Visible; this.C5.Visibility = Visibility.Visible; this.C6.Visibility = Visibility.Hidden; this.C7.Visibility = Visibility.Hidden; this.C8.Visibility = Visibility.Hidden;
                    // Five colours: spacing 65.6, first centre 32.8.
                    this.C1.Margin = new Thickness(32.8 - this.C1.Width / 2, 0, 0, 0);
                    this.C2.Margin = new Thickness(98.39999999999999 - this.C2.Width / 2, 0, 0, 0);
                    this.C3.Margin = new Thickness(164 - this.C3.Width / 2, 0, 0, 0);
                    this.C4.Margin = new Thickness(229.59999999999997 - this.C4.Width / 2, 0, 0, 0);
                    this.C5.Margin = new Thickness(295.2 - this.C5.Width / 2, 0, 0, 0);

                    // Colour 5 (bytes 41–43) peaks at 9/10.
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 0));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[29 + this.BaseAddress], this.Data[30 + this.BaseAddress], this.Data[31 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress])));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 2));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 2));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[32 + this.BaseAddress], this.Data[33 + this.BaseAddress], this.Data[34 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 3));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 4));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 4));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[35 + this.BaseAddress], this.Data[36 + this.BaseAddress], this.Data[37 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 5));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 6));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 6));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[38 + this.BaseAddress], this.Data[39 + this.BaseAddress], this.Data[40 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 7));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 8));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 8));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[41 + this.BaseAddress], this.Data[42 + this.BaseAddress], this.Data[43 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 9));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1));
                    break;
                case 6:
                    this.C1.IsEnabled = true; this.C2.IsEnabled = true; this.C3.IsEnabled = true; this.C4.IsEnabled = true; this.C5.IsEnabled = true; this.C6.IsEnabled = true; this.C7.IsEnabled = false; this.C8.IsEnabled = false;
                    this.C1.Visibility = Visibility.Visible; this.C2.Visibility = Visibility.Visible; this.C3.Visibility = Visibility.Visible; this.C4.Visibility = Visibility.Visible; this.C5.Visibility = Visibility.Visible; this.C6.Visibility = Visibility.Visible; this.C7.Visibility = Visibility.Hidden; this.C8.Visibility = Visibility.Hidden;
                    // Six colours: spacing ≈ 54.67, first centre ≈ 27.33.
                    this.C1.Margin = new Thickness(27.333333333333332 - this.C1.Width / 2, 0, 0, 0);
                    this.C2.Margin = new Thickness(82 - this.C2.Width / 2, 0, 0, 0);
                    this.C3.Margin = new Thickness(136.66666666666666 - this.C3.Width / 2, 0, 0, 0);
                    this.C4.Margin = new Thickness(191.33333333333331 - this.C4.Width / 2, 0, 0, 0);
                    this.C5.Margin = new Thickness(246 - this.C5.Width / 2, 0, 0, 0);
                    this.C6.Margin = new Thickness(300.66666666666663 - this.C6.Width / 2, 0, 0, 0);

                    // Colour 6 (bytes 44–46) peaks at 11/12.
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 0));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[29 + this.BaseAddress], this.Data[30 + this.BaseAddress], this.Data[31 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress])));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 2));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 2));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[32 + this.BaseAddress], this.Data[33 + this.BaseAddress], this.Data[34 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 3));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 4));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 4));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[35 + this.BaseAddress], this.Data[36 + this.BaseAddress], this.Data[37 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 5));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 6));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 6));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[38 + this.BaseAddress], this.Data[39 + this.BaseAddress], this.Data[40 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 7));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 8));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 8));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[41 + this.BaseAddress], this.Data[42 + this.BaseAddress], this.Data[43 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 9));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 10));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 10));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[44 + this.BaseAddress], this.Data[45 + this.BaseAddress], this.Data[46 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 11));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1));
                    break;
                case 7:
                    this.C1.IsEnabled = true; this.C2.IsEnabled = true; this.C3.IsEnabled = true; this.C4.IsEnabled = true; this.C5.IsEnabled = true; this.C6.IsEnabled = true; this.C7.IsEnabled = true; this.C8.IsEnabled = false;
                    this.C1.Visibility = Visibility.Visible; this.C2.Visibility = Visibility.Visible; this.C3.Visibility = Visibility.Visible; this.C4.Visibility = Visibility.Visible; this.C5.Visibility = Visibility.Visible; this.C6.Visibility = Visibility.Visible; this.C7.Visibility = Visibility.Visible; this.C8.Visibility = Visibility.Hidden;
                    // Seven colours: spacing ≈ 46.86, first centre ≈ 23.43, with C4 at the bar
                    // centre 164.
                    this.C1.Margin = new Thickness(23.428571428571427 - this.C1.Width / 2, 0, 0, 0);
                    this.C2.Margin = new Thickness(70.28571428571428 - this.C2.Width / 2, 0, 0, 0);
                    this.C3.Margin = new Thickness(117.14285714285714 - this.C3.Width / 2, 0, 0, 0);
                    this.C4.Margin = new Thickness(164 - this.C4.Width / 2, 0, 0, 0);
                    this.C5.Margin = new Thickness(210.85714285714283 - this.C5.Width / 2, 0, 0, 0);
                    this.C6.Margin = new Thickness(257.7142857142857 - this.C6.Width / 2, 0, 0, 0);
                    this.C7.Margin = new Thickness(304.57142857142856 - this.C7.Width / 2, 0, 0, 0);

                    // Colour 7 (bytes 47–49) peaks at 13/14.
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 0));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[29 + this.BaseAddress], this.Data[30 + this.BaseAddress], this.Data[31 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress])));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 2));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 2));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[32 + this.BaseAddress], this.Data[33 + this.BaseAddress], this.Data[34 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 3));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 4));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 4));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[35 + this.BaseAddress], this.Data[36 + this.BaseAddress], this.Data[37 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 5));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 6));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 6));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[38 + this.BaseAddress], this.Data[39 + this.BaseAddress], this.Data[40 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 7));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 8));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 8));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[41 + this.BaseAddress], this.Data[42 + this.BaseAddress], this.Data[43 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 9));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 10));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 10));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[44 + this.BaseAddress], this.Data[45 + this.BaseAddress], this.Data[46 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 11));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 12));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 12));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[47 + this.BaseAddress], this.Data[48 + this.BaseAddress], this.Data[49 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 13));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1));
                    break;
                case 8:
                    this.C1.IsEnabled = true; this.C2.IsEnabled = true; this.C3.IsEnabled = true; this.C4.IsEnabled = true; this.C5.IsEnabled = true; this.C6.IsEnabled = true; this.C7.IsEnabled = true; this.C8.IsEnabled = true;
                    this.C1.Visibility = Visibility.Visible; this.C2.Visibility = Visibility.Visible; this.C3.Visibility = Visibility.Visible; this.C4.Visibility = Visibility.Visible; this.C5.Visibility = Visibility.Visible; this.C6.Visibility = Visibility.Visible; this.C7.Visibility = Visibility.Visible; this.C8.Visibility = Visibility.Visible;
                    // Eight colours: spacing 41, first centre 20.5.
                    this.C1.Margin = new Thickness(20.5 - this.C1.Width / 2, 0, 0, 0);
                    this.C2.Margin = new Thickness(61.5 - this.C2.Width / 2, 0, 0, 0);
                    this.C3.Margin = new Thickness(102.5 - this.C3.Width / 2, 0, 0, 0);
                    this.C4.Margin = new Thickness(143.5 - this.C4.Width / 2, 0, 0, 0);
                    this.C5.Margin = new Thickness(184.5 - this.C5.Width / 2, 0, 0, 0);
                    this.C6.Margin = new Thickness(225.5 - this.C6.Width / 2, 0, 0, 0);
                    this.C7.Margin = new Thickness(266.5 - this.C7.Width / 2, 0, 0, 0);
                    this.C8.Margin = new Thickness(307.5 - this.C8.Width / 2, 0, 0, 0);

                    // Colour 8 (bytes 50–52) peaks at 15/16 = 0.9375, the same fraction as C8's
                    // centre 307.5/328.
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 0));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[29 + this.BaseAddress], this.Data[30 + this.BaseAddress], this.Data[31 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress])));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 2));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 2));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[32 + this.BaseAddress], this.Data[33 + this.BaseAddress], this.Data[34 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 3));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 4));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 4));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[35 + this.BaseAddress], this.Data[36 + this.BaseAddress], this.Data[37 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 5));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 6));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 6));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[38 + this.BaseAddress], this.Data[39 + this.BaseAddress], this.Data[40 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 7));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 8));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 8));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[41 + this.BaseAddress], this.Data[42 + this.BaseAddress], this.Data[43 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 9));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 10));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 10));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[44 + this.BaseAddress], this.Data[45 + this.BaseAddress], this.Data[46 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 11));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 12));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 12));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[47 + this.BaseAddress], this.Data[48 + this.BaseAddress], this.Data[49 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 13));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 14));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 14));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, this.Data[50 + this.BaseAddress], this.Data[51 + this.BaseAddress], this.Data[52 + this.BaseAddress]), 1.0 / (2 * this.Data[28 + this.BaseAddress]) * 15));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1));
                    break;
            }
            // Assigning a fresh collection replaces the whole gradient at once.
            this.PulseBar.GradientStops = myGradientStopCollection;
            this.OK.IsEnabled = true;
        }

        /// <summary>
        /// Shared Checked handler for the mode buttons (Off, StaticR, PulseR, SpectrumR), the
        /// Default/Custom pair and the colour markers C1–C8, told apart by control name. Mode
        /// buttons write byte 19, rearrange the panels and send a single report for offset 19, so
        /// the device switches mode at once; the other buttons only change the editor. Any
        /// SystemException is swallowed, and OK is enabled on every path that completes.
        /// </summary>
        private void LinkB_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                RadioButton L1 = (RadioButton)sender;
                if (L1.Name == "Off")
                {

                    this.Brightness.Visibility = Visibility.Hidden;
                    this.SpeedGrid.Visibility = Visibility.Hidden;
                    // SleepMode moves to 450,125 when the colour and brightness panels are hidden,
                    // and to 390,139 in the other modes.
                    this.SleepMode.Margin = new Thickness(450, 125, 0, 0);
                    this.Data[19 + this.BaseAddress] = 0;
                    LOGO.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
                    this.ColorControl.Visibility = Visibility.Hidden;
                    // Report for offset 19 only: index 4 holds the offset and index 5 the new mode
                    // byte.
                    Functions.SetFeature(new byte[10] { 0, 196, 15, 0, 19, this.Data[19 + this.BaseAddress], 0, 0, 0, 0 }, Define.MouseDevice, 9);
                }
                else if (L1.Name == "StaticR")
                {
                    // Static previews colour 1 and moves the hue slider and the circle onto it.
                    this.Data[19 + this.BaseAddress] = 1;
                    LOGO.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, this.Data[29 + this.BaseAddress], this.Data[30 + this.BaseAddress], this.Data[31 + this.BaseAddress]));
                    this.FindColorPoint(this.Data[29 + this.BaseAddress], this.Data[30 + this.BaseAddress], this.Data[31 + this.BaseAddress]);
                    this.PulseSelect.Visibility = Visibility.Hidden;
                    // The colour panel sits at top 87 here and 137 in pulse mode. FindColorPoint
                    // and the mouse-up handler shift the circle by the same 50 px (255 against
                    // 305).
                    this.ColorSelect.Margin = new Thickness(19, 87, 54, 10);
                    this.SleepMode.Margin = new Thickness(390, 139, 0, 0);
                    this.SpeedGrid.Visibility = Visibility.Hidden;
                    this.Brightness.Visibility = Visibility.Visible;
                    this.Custom.Visibility = Visibility.Hidden;
                    this.Default.Visibility = Visibility.Hidden;
                    LabelSet.BackGround(this.ColorControl, new System.Uri("pack://application:,,,/Resources/L10MAIR/StaticBG.png", UriKind.Absolute));
                    this.ColorControl.Visibility = Visibility.Visible;
                    Functions.SetFeature(new byte[10] { 0, 196, 15, 0, 19, this.Data[19 + this.BaseAddress], 0, 0, 0, 0 }, Define.MouseDevice, 9);
                 }
                else if (L1.Name == "PulseR")
                {
                    // The mode byte is written before the sliders are set, and PulseR is already
                    // checked, so while the window is active their handlers store into pulse bytes
                    // 21 and 22. The round trip through the slider can requantise brightness: byte
                    // 100 → 3.92 → 4 → 102.
                    this.Data[19 + this.BaseAddress] = 2;
                    this.BrightSlider.Value = ((double)this.Data[21 + this.BaseAddress]) / 25.5;
                    this.SpeedSlider.Value = this.Data[22 + this.BaseAddress] / 3;

                    this.Sec.Content = this.SpeedSlider.Value * this.Data[28 + this.BaseAddress];
                    // Selects the first marker, so later colour edits go to colour 1.
                    this.C1.IsChecked = true;
                    this.FindColorPoint(this.Data[29 + this.BaseAddress], this.Data[30 + this.BaseAddress], this.Data[31 + this.BaseAddress]);
                    LOGO.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, this.Data[29 + this.BaseAddress], this.Data[30 + this.BaseAddress], this.Data[31 + this.BaseAddress]));
                    this.ShowCustomPulse();

                    this.PulseSelect.Visibility = Visibility.Visible;
                    this.SpeedGrid.Visibility = Visibility.Visible;
                    this.Brightness.Visibility = Visibility.Visible;
                    this.Custom.Visibility = Visibility.Visible;
                    this.Default.Visibility = Visibility.Visible;
                    this.SleepMode.Margin = new Thickness(390, 139, 0, 0);
                    this.ColorSelect.Margin = new Thickness(19, 137, 54, 10);
                    LabelSet.BackGround(this.ColorControl, new System.Uri("pack://application:,,,/Resources/L10MAIR/PulseBG.png", UriKind.Absolute));
                    this.ColorControl.Visibility = Visibility.Visible;
                    Functions.SetFeature(new byte[10] { 0, 196, 15, 0, 19, this.Data[19 + this.BaseAddress], 0, 0, 0, 0 }, Define.MouseDevice, 9);
                }
                else if (L1.Name == "SpectrumR")
                {
                    // Spectrum has no editable colours, so PulseBar shows a fixed six-colour strip
                    // that ends in black at 1.
                    GradientStopCollection myGradientStopCollection = new GradientStopCollection();
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 255, 0, 0), 0));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 128, 0, 128), 0.2));           //Purple
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 255), 0.4));            //Blue
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 128, 128), 0.6));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 255, 0), 0.8));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 128, 128, 0), 1));
                    myGradientStopCollection.Add(new GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1));
                    // The sliders load the spectrum bytes before byte 19 is set. Their handlers
                    // pick the target byte from the checked button, not from byte 19.
                    this.SpeedSlider.Value = this.Data[54 + this.BaseAddress] / 3;
                    this.BrightSlider.Value = ((double)this.Data[53 + this.BaseAddress]) / 25.5;
                    this.PulseBar.GradientStops = myGradientStopCollection;
                    this.SpeedGrid.Visibility = Visibility.Visible;
                    this.Brightness.Visibility = Visibility.Visible;
                    this.SleepMode.Margin = new Thickness(390, 139, 0, 0);
                    this.Data[19 + this.BaseAddress] = 4;
                    this.ColorControl.Visibility = Visibility.Hidden;
                    // The logo gets the SP.png image, but the next timer tick in mode 4 replaces
                    // it with the cycling hue colour.
                    LabelSet.BackGround(this.LOGO, new System.Uri("pack://application:,,,/Resources/VENTUSZ/SP.png", UriKind.Absolute), null);
                    Functions.SetFeature(new byte[10] { 0, 196, 15, 0, 19, this.Data[19 + this.BaseAddress], 0, 0, 0, 0 }, Define.MouseDevice, 9);
                }
                else if (L1.Name == "Default")
                {
                    // Default collapses the pulse to a single colour, keeping bytes 29–31, and
                    // hides the add and remove buttons.
                    this.C1.IsChecked = true;
                    this.Data[28 + this.BaseAddress] = 1;
                    this.ADDST.Visibility = Visibility.Hidden;
                    this.DELST.Visibility = Visibility.Hidden;
                    this.ShowCustomPulse();
                }
                else if (L1.Name == "Custom")
                {
                    // Custom only reveals add and remove; the current count is kept.
                    this.ADDST.Visibility = Visibility.Visible;
                    this.DELST.Visibility = Visibility.Visible;
                }
                else if (L1.Name == "C1")
                {
                    // Selecting marker Ck shows colour k, from byte 29 + 3(k − 1) onward, in
                    // RGBText, the logo and the picker. Writing RGBText raises its TextChanged
                    // handler, which writes the same colour back through PathColor.
                    this.RGBText.Text = this.Data[29 + this.BaseAddress].ToString("X2") + this.Data[30 + this.BaseAddress].ToString("X2") + this.Data[31 + this.BaseAddress].ToString("X2");
                    LOGO.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, this.Data[29 + this.BaseAddress], this.Data[30 + this.BaseAddress], this.Data[31 + this.BaseAddress]));
                    this.FindColorPoint(this.Data[29 + this.BaseAddress], this.Data[30 + this.BaseAddress], this.Data[31 + this.BaseAddress]);
                }
                else if (L1.Name == "C2")
                {
                    this.RGBText.Text = this.Data[32 + this.BaseAddress].ToString("X2") + this.Data[33 + this.BaseAddress].ToString("X2") + this.Data[34 + this.BaseAddress].ToString("X2");
                    LOGO.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, this.Data[32 + this.BaseAddress], this.Data[33 + this.BaseAddress], this.Data[34 + this.BaseAddress]));
                    this.FindColorPoint(this.Data[32 + this.BaseAddress], this.Data[33 + this.BaseAddress], this.Data[34 + this.BaseAddress]);
                }
                else if (L1.Name == "C3")
                {
                    this.RGBText.Text = this.Data[35 + this.BaseAddress].ToString("X2") + this.Data[36 + this.BaseAddress].ToString("X2") + this.Data[37 + this.BaseAddress].ToString("X2");
                    LOGO.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, this.Data[35 + this.BaseAddress], this.Data[36 + this.BaseAddress], this.Data[37 + this.BaseAddress]));
                    this.FindColorPoint(this.Data[35 + this.BaseAddress], this.Data[36 + this.BaseAddress], this.Data[37 + this.BaseAddress]);
                }
                else if (L1.Name == "C4")
                {
                    this.RGBText.Text = this.Data[38 + this.BaseAddress].ToString("X2") + this.Data[39 + this.BaseAddress].ToString("X2") + this.Data[40 + this.BaseAddress].ToString("X2");
                    LOGO.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, this.Data[38 + this.BaseAddress], this.Data[39 + this.BaseAddress], this.Data[40 + this.BaseAddress]));
                    this.FindColorPoint(this.Data[38 + this.BaseAddress], this.Data[39 + this.BaseAddress], this.Data[40 + this.BaseAddress]);
                }
                else if (L1.Name == "C5")
                {
                    this.RGBText.Text = this.Data[41 + this.BaseAddress].ToString("X2") + this.Data[42 + this.BaseAddress].ToString("X2") + this.Data[43 + this.BaseAddress].ToString("X2");
                    LOGO.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, this.Data[41 + this.BaseAddress], this.Data[42 + this.BaseAddress], this.Data[43 + this.BaseAddress]));
                    this.FindColorPoint(this.Data[41 + this.BaseAddress], this.Data[42 + this.BaseAddress], this.Data[43 + this.BaseAddress]);
                }
                else if (L1.Name == "C6")
                {
                    this.RGBText.Text = this.Data[44 + this.BaseAddress].ToString("X2") + this.Data[45 + this.BaseAddress].ToString("X2") + this.Data[46 + this.BaseAddress].ToString("X2");
                    LOGO.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, this.Data[44 + this.BaseAddress], this.Data[45 + this.BaseAddress], this.Data[46 + this.BaseAddress]));
                    this.FindColorPoint(this.Data[44 + this.BaseAddress], this.Data[45 + this.BaseAddress], this.Data[46 + this.BaseAddress]);
                }
                else if (L1.Name == "C7")
                {
                    this.RGBText.Text = this.Data[47 + this.BaseAddress].ToString("X2") + this.Data[48 + this.BaseAddress].ToString("X2") + this.Data[49 + this.BaseAddress].ToString("X2");
                    LOGO.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, this.Data[47 + this.BaseAddress], this.Data[48 + this.BaseAddress], this.Data[49 + this.BaseAddress]));
                    this.FindColorPoint(this.Data[47 + this.BaseAddress], this.Data[48 + this.BaseAddress], this.Data[49 + this.BaseAddress]);
                }
                else if (L1.Name == "C8")
                {
                    this.RGBText.Text = this.Data[50 + this.BaseAddress].ToString("X2") + this.Data[51 + this.BaseAddress].ToString("X2") + this.Data[52 + this.BaseAddress].ToString("X2");
                    LOGO.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, this.Data[50 + this.BaseAddress], this.Data[51 + this.BaseAddress], this.Data[52 + this.BaseAddress]));
                    this.FindColorPoint(this.Data[50 + this.BaseAddress], this.Data[51 + this.BaseAddress], this.Data[52 + this.BaseAddress]);
                }
                this.OK.IsEnabled = true;
            }
            catch (SystemException)
            {

            }
        }

        /// <summary>
        /// Locates a colour in the hue/picker model by regenerating every candidate pixel with
        /// slider_ValueChanged's formula and comparing exact integers: 217 hues × 168 rows × 168
        /// columns, up to about 6.1 million tests. For each hue only the first matching row and
        /// column are kept, and later hues overwrite earlier ones, so P ends as the highest hue
        /// index with an exact match. With no match, P, X and Y stay 0.
        /// </summary>
        private void FindColorPoint(Byte RR, Byte RG, Byte RB)
        {
            int X = 0, Y = 0, P = 0;

            for (int I = 0; I < 217; I++)
            {
                bool flag = false;
                double sR = colorarray[I * 3];
                double sG = colorarray[1 + I * 3];
                double sB = colorarray[2 + I * 3];
                double OR = 255;
                double OG = 255;
                double OB = 255;

                for (int J = 0; J < 168; J++)
                {
                    if (!flag)
                    {
                        // Row J sets the darkness factor (167 − J)/167, so the grey level starts
                        // at 255 on row 0 and at 0 on row 167.
                        OR = 255 * ((167 - J) / 167.0);
                        OG = 255 * ((167 - J) / 167.0);
                        OB = 255 * ((167 - J) / 167.0);

                        for (int K = 0; K < 168; K++)
                        {
                            // Across K, each channel moves linearly from the grey level at K = 0
                            // to the hue channel scaled by the same factor at K = 167. Example: J
                            // = 0, K = 0 gives white 255,255,255, and J = 0, K = 167 gives the
                            // pure hue sample.
                            int R = (int)(OR - ((OR - sR * (167 - J) / 167.0) / 167.0) * K);
                            int G = (int)(OG - ((OG - sG * (167 - J) / 167.0) / 167.0) * K);
                            int B = (int)(OB - ((OB - sB * (167 - J) / 167.0) / 167.0) * K);
                            if ((R == RR) & (G == RG) & (B == RB))
                            {
                                flag = true;
                                P = I;
                                // Y and X are the bitmap column and row that slider_ValueChanged
                                // gives this (K, J) pair.
                                Y = 167 - K;
                                X = 167 - J;
                                break;
                            }

                        }
                    }
                }
            }
            // Setting slider to P redraws the picker for that hue; the value is only assigned when
            // it differs.
            if (this.slider.Value != P)
            {
                this.slider.Value = P;
            }
            // The circle offsets use the same formula as colorbg_PreviewMouseLeftButtonUp, so a
            // found colour and a clicked colour land in the same place.
            if (this.StaticR.IsChecked.Value)
            {
                this.Circle.Margin = new Thickness(181 - Y, 255 - X, 0, 0);
            }
            else
            {
                this.Circle.Margin = new Thickness(181 - Y, 305 - X, 0, 0);
            }
        }

        /// <summary>
        /// Redraws the 168×168 picker for the hue at slider.Value, which must lie in 0–216 to index
        /// colorarray. Pixel (167 − K, 167 − J) gets the colour FindColorPoint computes for (J, K).
        /// The right column is therefore grey, the left column the full hue, the bottom row the
        /// brightest and the top row black.
        /// </summary>
        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double sR = colorarray[(int)(slider.Value) * 3];
            double sG = colorarray[1 + (int)(slider.Value) * 3];
            double sB = colorarray[2 + (int)(slider.Value) * 3];
            double OR = 255;
            double OG = 255;
            double OB = 255;

            for (int J = 0; J < 168; J++)
            {
                OR = 255 * ((167 - J) / 167.0);
                OG = 255 * ((167 - J) / 167.0);
                OB = 255 * ((167 - J) / 167.0);

                for (int K = 0; K < 168; K++)
                {
                    this.ColorBitmap1.SetPixel(167 - K, 167 - J, System.Drawing.Color.FromArgb(255, (int)(OR - ((OR - sR * (167 - J) / 167.0) / 167.0) * K), (int)(OG - ((OG - sG * (167 - J) / 167.0) / 167.0) * K), (int)(OB - ((OB - sB * (167 - J) / 167.0) / 167.0) * K)));
                }
            }


            System.Windows.Media.ImageBrush pickerBrush = new System.Windows.Media.ImageBrush();
            // GetHbitmap allocates a GDI bitmap that the caller must free. The finally block
            // releases it after WPF has built a BitmapSource from it.
            IntPtr hBitmap = ColorBitmap1.GetHbitmap();
            try
            {
                pickerBrush.ImageSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                DeleteObject(hBitmap);
            }
            colorbg.Background = pickerBrush;
            pickerBrush = null;

            // Only a drag on the hue slider itself writes the pure hue into RGBText. Redraws
            // caused by FindColorPoint leave the text alone, which keeps them from looping back
            // into PathColor.
            if (this.slider.IsMouseOver)
            {
                RGBText.Text = ((int)(sR)).ToString("X2") + ((int)(sG)).ToString("X2") + ((int)(sB)).ToString("X2");
            }
        }

        /// <summary>
        /// While the left button is held, reads the picker pixel under the pointer into RGBText,
        /// whose handler applies it, and moves the circle along. Negative coordinates are clamped
        /// to 0 first.
        /// </summary>
        private void colorbg_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                System.Windows.Point X = Mouse.GetPosition(colorbg);
                if (X.X < 0) { X.X = 0; }
                if (X.Y < 0) { X.Y = 0; }
                if (X.X >= 217) { X.X = 217; }
                if (X.Y >= 218) { X.Y = 217; }

                RGBText.Text = ColorBitmap1.GetPixel((int)(X.X), (int)(X.Y)).R.ToString("X2") + ColorBitmap1.GetPixel((int)(X.X), (int)(X.Y)).G.ToString("X2") + ColorBitmap1.GetPixel((int)(X.X), (int)(X.Y)).B.ToString("X2");
                Circle.Margin = new Thickness(181 - X.X, 305 - X.Y, 0, 0);
            }
        }

        /// <summary>
        /// The circle is hidden during a press and shown again on release, or when the pointer
        /// leaves the picker with the button still down.
        /// </summary>
        private void colorbg_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Circle.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// On release, picks the pixel under the pointer and places the circle with the top offset
        /// for the current mode.
        /// </summary>
        private void colorbg_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Point X = Mouse.GetPosition(colorbg);
            if (X.X < 0) { X.X = 0; }
            if (X.Y < 0) { X.Y = 0; }
            if (X.X >= 217) { X.X = 217; }
            if (X.Y >= 218) { X.Y = 217; }
            RGBText.Text = ColorBitmap1.GetPixel((int)(X.X), (int)(X.Y)).R.ToString("X2") + ColorBitmap1.GetPixel((int)(X.X), (int)(X.Y)).G.ToString("X2") + ColorBitmap1.GetPixel((int)(X.X), (int)(X.Y)).B.ToString("X2");
            if (this.StaticR.IsChecked.Value)
            {
                this.Circle.Margin = new Thickness(181 - X.X, 255 - X.Y, 0, 0);
            }
            else
            {
                this.Circle.Margin = new Thickness(181 - X.X, 305 - X.Y, 0, 0);
            }
            Circle.Visibility = Visibility.Visible;
        }

        private void colorbg_MouseLeave(object sender, MouseEventArgs e)
        {
            Circle.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Central writer for a chosen colour. Static stores it as colour 1; pulse stores it into
        /// the slot of the checked marker and redraws the bar; Off and spectrum store nothing. It
        /// then resyncs the hue slider and circle and pushes offsets 29–49 to the device.
        /// </summary>
        private void PathColor(byte R, byte G, byte B)
        {
            if (this.StaticR.IsChecked.Value)
            {
                LOGO.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, R, G, B));
                this.Data[29 + this.BaseAddress] = R;
                this.Data[30 + this.BaseAddress] = G;
                this.Data[31 + this.BaseAddress] = B;
            }
            else if (this.PulseR.IsChecked.Value)
            {
                if (this.C1.IsChecked.Value)
                {
                    this.Data[29 + this.BaseAddress] = R;
                    this.Data[30 + this.BaseAddress] = G;
                    this.Data[31 + this.BaseAddress] = B;
                }
                else if (this.C2.IsChecked.Value)
                {
                    this.Data[32 + this.BaseAddress] = R;
                    this.Data[33 + this.BaseAddress] = G;
                    this.Data[34 + this.BaseAddress] = B;
                }
                else if (this.C3.IsChecked.Value)
                {
                    this.Data[35 + this.BaseAddress] = R;
                    this.Data[36 + this.BaseAddress] = G;
                    this.Data[37 + this.BaseAddress] = B;
                }
                else if (this.C4.IsChecked.Value)
                {
                    this.Data[38 + this.BaseAddress] = R;
                    this.Data[39 + this.BaseAddress] = G;
                    this.Data[40 + this.BaseAddress] = B;
                }
                else if (this.C5.IsChecked.Value)
                {
                    this.Data[41 + this.BaseAddress] = R;
                    this.Data[42 + this.BaseAddress] = G;
                    this.Data[43 + this.BaseAddress] = B;
                }
                else if (this.C6.IsChecked.Value)
                {
                    this.Data[44 + this.BaseAddress] = R;
                    this.Data[45 + this.BaseAddress] = G;
                    this.Data[46 + this.BaseAddress] = B;
                }
                else if (this.C7.IsChecked.Value)
                {
                    this.Data[47 + this.BaseAddress] = R;
                    this.Data[48 + this.BaseAddress] = G;
                    this.Data[49 + this.BaseAddress] = B;
                }
                else if (this.C8.IsChecked.Value)
                {
                    this.Data[50 + this.BaseAddress] = R;
                    this.Data[51 + this.BaseAddress] = G;
                    this.Data[52 + this.BaseAddress] = B;
                }
                LOGO.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, R, G, B));
                this.ShowCustomPulse();
            }
            // Skipped while the pointer is over the hue slider: the slider drag produced this
            // colour, and FindColorPoint would move the slider again.
            if (!slider.IsMouseOver)
            {
                this.FindColorPoint(R, G, B);
            }

            // The delay is set to 0 for the 21-report burst that follows every colour change, then
            // back to 10.
            Define.CommandDelay = 0;
            for (int I = 29; I < 50; I++)
            {
                byte[] TempBuf = new byte[10];
                TempBuf[1] = 196; TempBuf[2] = 15;
                TempBuf[4] = (byte)I;
                TempBuf[5] = this.Data[I + this.BaseAddress];
                Functions.SetFeature(TempBuf, Define.MouseDevice, 9);
            }
            Define.CommandDelay = 10;

            this.OK.IsEnabled = true;

        }

        /// <summary>
        /// Turns the hex box into the three decimal boxes and applies the colour. Digits are read
        /// as they are typed: 1 digit sets R ("A" → 10), 3 digits set R and one digit of G ("FF8" →
        /// 255, 8), and 6 digits set all three ("1a2B3c" → 26, 43, 60). Boxes not covered keep
        /// their earlier text, and more than six digits update none.
        /// </summary>
        private void RGBText_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox text = (TextBox)sender;
            try
            {
                // Detached while the filtered text is written back, so the assignment does not
                // re-enter this handler.
                text.TextChanged -= RGBText_TextChanged;
                text.Text = new Regex("[^A-Fa-f0-9]").Replace(text.Text, "");
                text.TextChanged += RGBText_TextChanged;
                // The decimal boxes' handler is also detached, so filling them does not call
                // PathColor and rewrite RGBText in the middle of this update.
                RText.TextChanged -= RText_TextChanged;
                GText.TextChanged -= RText_TextChanged;
                BText.TextChanged -= RText_TextChanged;
                switch (text.Text.Length)
                {
                    // Empty text resets all three channels to 0.
                    case 0:
                        this.RText.Text = "0";
                        this.GText.Text = "0";
                        this.BText.Text = "0";
                        break;
                    case 1:
                        this.RText.Text = Convert.ToByte(text.Text.Substring(0, 1), 16).ToString();
                        break;
                    case 2:
                        this.RText.Text = Convert.ToByte(text.Text.Substring(0, 2), 16).ToString();
                        break;
                    case 3:
                        this.RText.Text = Convert.ToByte(text.Text.Substring(0, 2), 16).ToString();
                        this.GText.Text = Convert.ToByte(text.Text.Substring(2, 1), 16).ToString();
                        break;
                    case 4:
                        this.RText.Text = Convert.ToByte(text.Text.Substring(0, 2), 16).ToString();
                        this.GText.Text = Convert.ToByte(text.Text.Substring(2, 2), 16).ToString();
                        break;
                    case 5:
                        this.RText.Text = Convert.ToByte(text.Text.Substring(0, 2), 16).ToString();
                        this.GText.Text = Convert.ToByte(text.Text.Substring(2, 2), 16).ToString();
                        this.BText.Text = Convert.ToByte(text.Text.Substring(4, 1), 16).ToString();
                        break;
                    case 6:
                        this.RText.Text = Convert.ToByte(text.Text.Substring(0, 2), 16).ToString();
                        this.GText.Text = Convert.ToByte(text.Text.Substring(2, 2), 16).ToString();
                        this.BText.Text = Convert.ToByte(text.Text.Substring(4, 2), 16).ToString();
                        break;
                }
                RText.TextChanged += RText_TextChanged;
                GText.TextChanged += RText_TextChanged;
                BText.TextChanged += RText_TextChanged;
                // Applies whatever the three decimal boxes now hold, including values left from
                // earlier input.
                this.PathColor(Convert.ToByte(RText.Text), Convert.ToByte(GText.Text), Convert.ToByte(BText.Text));
            }
            catch (Exception)
            {
                // Any failure, such as Convert.ToByte on a box holding more than 255, resets the
                // hex text to 000000. That re-enters this handler and applies black.
                text.Text = "000000";
            }
        }

        /// <summary>
        /// Shared by RText, GText and BText while the window is active. It strips non-digits,
        /// applies the colour and rebuilds RGBText as hex (255, 128, 0 → FF8000). A value that does
        /// not fit a byte, such as 300, or an empty box makes Convert.ToByte throw, and the box is
        /// reset to 0.
        /// </summary>
        private void RText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.IsActive)
            {
                TextBox text = (TextBox)sender;
                try
                {
                    text.Text = new Regex("[^0-9]").Replace(text.Text, "");
                    this.PathColor(Convert.ToByte(RText.Text), Convert.ToByte(GText.Text), Convert.ToByte(BText.Text));
                    RGBText.Text = Convert.ToByte(RText.Text).ToString("X2") + Convert.ToByte(GText.Text).ToString("X2") + Convert.ToByte(BText.Text).ToString("X2");
                }
                catch (Exception)
                {
                    text.Text = "0";
                }
                // Rebuilt again after the try, so the hex box also follows a reset to 0.
                RGBText.Text = Convert.ToByte(RText.Text).ToString("X2") + Convert.ToByte(GText.Text).ToString("X2") + Convert.ToByte(BText.Text).ToString("X2");
            }
        }

        /// <summary>
        /// Keeps only digits in the sleep-time box. The value is turned into device units only when
        /// OK is released.
        /// </summary>
        private void STime_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox text = (TextBox)sender;
            try
            {
                text.Text = new Regex("[^0-9]").Replace(text.Text, "");
            }
            catch (Exception)
            {
                text.Text = "1";
            }
            this.OK.IsEnabled = true;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stops the preview timer so no tick runs against the closing window.
            this.ShowLEDMode.Stop();
        }

 

        /// <summary>
        /// AddHook needs the window handle, which exists once the window is loaded. OK is disabled
        /// here, after initData and the handlers it triggered have enabled it, so it becomes active
        /// only after a user edit. The preview timer starts last.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(this.WndProc);

            this.OK.IsEnabled = false;
            this.ShowLEDMode.Start();
        }
    }
}
