/*
 * Edits the lighting settings of two light zones, logo and wheel, in a window that works on a
 * private copy of a multi-profile byte array. One shared set of controls serves both zones. The
 * LOGOB and WheelB buttons pick the zone, and initLogo or initWheel load that zone's bytes into
 * the mode buttons, sliders, hex field and pulse bar. Colour edits follow one chain: a picker
 * click, a hue change or a slot choice writes RGBText, whose handler fills the decimal fields and
 * calls PathColor. PathColor stores the colour in the active slot and redraws the bar, and most
 * handlers then send the editable range to the device as one report per byte. A DispatcherTimer
 * animates a preview of both zones from Data. OK copies Data into EEPROMAddress.ProfileData, while
 * Cancel resends the stored bytes and drops the copy.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Input;
using System.Windows.Interop;

using System.Windows.Media;
using Microsoft.Win32;

namespace PritaTix.WindowControl.VENTUSR
{
    /// <summary>
    /// LightOption.xaml 的互動邏輯
    /// </summary>
    public partial class LightOption : Window
    {
        #region valuable

        /// <summary>
        /// Working copy of the whole profile array. All edits go here and reach
        /// EEPROMAddress.ProfileData only on OK. Each profile is a 256-byte block starting at
        /// BaseAddress. The offsets used here are: 4 to 5 sleep time (low byte first); 17 spectrum
        /// brightness and 18 spectrum speed, shared by both zones; 19 to 24 pulse timing, shared;
        /// 25 logo mode, 26 logo brightness, 27 logo pulse colour count, 28 to 51 eight logo RGB
        /// triplets; 52 wheel mode, 53 wheel brightness, 54 wheel colour count, 55 to 78 eight
        /// wheel RGB triplets. The radio buttons write mode 0 for off, 1 static, 2 pulse and 4
        /// spectrum.
        /// </summary>
        private byte[] Data;
        private byte[] RawData;
        /// <summary>
        /// Window-relative pointer position, updated on every move over the window. It starts at
        /// (0, 0), which is inside the drag strip tested by Window_MouseLeftButtonDown, so a press
        /// that comes before any mouse move can still start a drag.
        /// </summary>
        private Point WindowMouseXY = new Point(0, 0);

        /// <summary>
        /// White brush passed as the third argument to the LabelSet.BackGround calls that set hover
        /// and link images. One shared instance is reused rather than creating a brush for each
        /// call.
        /// </summary>
        System.Windows.Media.SolidColorBrush Color1 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        /// <summary>
        /// Start of the current profile's 256-byte block. Example: profile 2 puts the logo mode
        /// byte at 512 + 25 = 537. initData recomputes it, so a reload uses the profile that is
        /// current at that moment.
        /// </summary>
        int BaseAddress = 256 * MainPage.Define.NowProfile;

        #endregion

        #region BackGround

        /// <summary>
        /// Hands the children of the MainG grid to the shared PathUIString helper. The constructor
        /// calls it once, after the colour cache is filled and before initData puts the stored
        /// values into the controls.
        /// </summary>
        private void PathUIString()
        {
            MainPage.Functions.PathUIString(MainG.Children);
        }

        #endregion

        #region colorarray

        /// <summary>
        /// The picker square. It is redrawn on every hue change and read back on every click.
        /// </summary>
        System.Drawing.Bitmap ColorBitmap1 = new System.Drawing.Bitmap(168, 168);
        /// <summary>
        /// GDI DeleteObject, used in slider_ValueChanged to free the handle that GetHbitmap
        /// returns. Each hue change creates a new GDI bitmap handle, so every redraw must release
        /// its own, or one handle per redraw would stay allocated.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
        /// <summary>
        /// RGB values for 217 hues, three bytes each. The count 217 matches the hue slider's range
        /// of 0 to 216.
        /// </summary>
        byte[] colorarray = new byte[217 * 3];

        #endregion
        #region Light Loop

        /// <summary>
        /// Drives the preview. It is started in Window_Loaded and stopped in Window_Closing, and
        /// only SpeedSlider_ValueChanged sets its interval.
        /// </summary>
        System.Windows.Threading.DispatcherTimer ShowLEDMode = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// LEDCount is the ramp position, 0 to 62. LEDLoop is the spectrum stage, 0 to 5.
        /// </summary>
        byte LEDCount, LEDLoop;
        /// <summary>
        /// True while the ramp is rising.
        /// </summary>
        private bool LedReverse = true;

        #endregion

        /// <summary>
        /// Profile is expected to be the full multi-profile array, indexed by the same BaseAddress
        /// the rest of the class uses. The constructor only reads it, through initData, which makes
        /// private copies. The tick handler is attached here, but the timer is started only in
        /// Window_Loaded, so no tick can run before Data exists.
        /// </summary>
        public LightOption(byte[] Profile)
        {
            // Builds the XAML controls. Every later step in the constructor touches named controls
            // such as sliders, radio buttons and text fields, so this call has to come first.
            InitializeComponent();

            // The handler is attached exactly once. Window_Loaded and Window_Closing then only
            // start and stop the timer, so reopening logic never stacks a second handler.
            ShowLEDMode.Tick += new EventHandler(ShowLEDMode_Tick);

            // Caches row 2 of the colorbar resource so FindColorPoint reads hues from this array.
            // The resource must be at least 217 pixels wide and 3 high.
            for (int i = 0; i < 217; i++)
            {
                // colorarray stores R, G and B in that order, so hue j sits at indices 3j to 3j +
                // 2. Hue 10, for instance, uses indices 30, 31 and 32. Row 2 is the only row read,
                // both here and in slider_ValueChanged, which keeps the cached hues and the drawn
                // square in agreement.
                colorarray[i * 3] = PritaTix.Properties.Resources.colorbar.GetPixel(i, 2).R;
                colorarray[1 + i * 3] = PritaTix.Properties.Resources.colorbar.GetPixel(i, 2).G;
                colorarray[2 + i * 3] = PritaTix.Properties.Resources.colorbar.GetPixel(i, 2).B;
            }
            PathUIString();
            // initData checks mode radio buttons. Each one that becomes checked runs
            // LinkB_Checked, which also sends bytes to the mouse, so building the dialog already
            // writes the stored settings to the device.
            initData(Profile);
        }

        /// <summary>
        /// Preview animation. LEDCount runs as a triangle, 0 up to 62 and back down to 0, so
        /// LEDCount / 62.0 spans 0 to 1. Each zone reads its own mode byte on every tick: offset 25
        /// for the logo, 52 for the wheel.
        /// </summary>
        void ShowLEDMode_Tick(object sender, EventArgs e)
        {
            // The mode byte is read again on every tick. A mode change made by LinkB_Checked
            // therefore shows in the preview on the next tick, without the timer being restarted.
            byte Shining = 0;
            Shining = Data[25 + BaseAddress];

            // Only modes 0, 1, 2 and 4 have cases. Mode 3 and any other value match nothing, so
            // the logo preview keeps whatever brush the previous tick or the init code gave it.
            switch (Shining)
            {
                case 0:
                    // LOGO is the preview area and LOGOB is the zone's radio button. Both get the
                    // same brush, so the button mirrors what the preview shows.
                    LOGO.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
                    LOGOB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
                    break;
                case 1:
                    // Static previews only colour slot 1 at offsets 28 to 30. The other pulse
                    // slots at 31 to 51 are never drawn by the timer, in any mode.
                    LOGO.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]));
                    LOGOB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]));
                    break;
                // Pulse shows the stored first colour scaled by the ramp. Example: colour (200,
                // 100, 0) at LEDCount 31 shows (100, 50, 0).
                case 2:
                    // Each channel is multiplied by the ramp factor and then cast, which
                    // truncates. Example: channel 255 at LEDCount 1 gives 255 / 62 ≈ 4.11, drawn
                    // as 4. At LEDCount 0 the preview is black, and at 62 it shows the stored
                    // colour exactly.
                    LOGO.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)(Data[28 + BaseAddress] * (LEDCount / 62.0)), (byte)(Data[29 + BaseAddress] * (LEDCount / 62.0)), (byte)(Data[30 + BaseAddress] * (LEDCount / 62.0))));
                    LOGOB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)(Data[28 + BaseAddress] * (LEDCount / 62.0)), (byte)(Data[29 + BaseAddress] * (LEDCount / 62.0)), (byte)(Data[30 + BaseAddress] * (LEDCount / 62.0))));
                    break;
                // Spectrum has six stages in LEDLoop, each lasting half a ramp. Each stage moves
                // one channel, giving magenta, blue, cyan, green, yellow, red and back to magenta.
                case 4:
                    // In each stage one channel follows LEDCount and the other two are held at 0
                    // or 255. LEDLoop only ever takes the values 0 to 5, so one of these six cases
                    // always matches.
                    switch (LEDLoop)
                    {
                        case 0:
                            // Stage 0 runs while LEDCount rises from 0, so blue climbs from 0
                            // toward 255 with red full. The preview goes from red (255, 0, 0)
                            // toward magenta (255, 0, 255).
                            LOGO.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, (byte)(255 * (LEDCount / 62.0))));
                            LOGOB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, (byte)(255 * (LEDCount / 62.0))));
                            break;
                        case 1:
                            // Stage 1 starts at LEDCount 62 and runs while it falls, so red drops
                            // from 255 to 0 with blue full. Magenta turns into blue.
                            LOGO.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)(255 * (LEDCount / 62.0)), 0, 255));
                            LOGOB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)(255 * (LEDCount / 62.0)), 0, 255));
                            break;
                        case 2:
                            // Stage 2 rises again, adding green to full blue, so blue turns into
                            // cyan.
                            LOGO.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, (byte)(255 * (LEDCount / 62.0)), 255));
                            LOGOB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, (byte)(255 * (LEDCount / 62.0)), 255));
                            break;
                        case 3:
                            // Stage 3 falls, removing blue from full green, so cyan turns into
                            // green.
                            LOGO.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 255, (byte)(255 * (LEDCount / 62.0))));
                            LOGOB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 255, (byte)(255 * (LEDCount / 62.0))));
                            break;
                        case 4:
                            // Stage 4 rises, adding red to full green, so green turns into yellow.
                            LOGO.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)(255 * (LEDCount / 62.0)), 255, 0));
                            LOGOB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)(255 * (LEDCount / 62.0)), 255, 0));
                            break;
                        case 5:
                            // Stage 5 falls, removing green from full red. Yellow returns to red,
                            // the colour stage 0 started from.
                            LOGO.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, (byte)(255 * (LEDCount / 62.0)), 0));
                            LOGOB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, (byte)(255 * (LEDCount / 62.0)), 0));
                            break;
                    }
                    break;
            }

            // Same as the logo block above, using the wheel's mode byte and its first colour at 55
            // to 57. Both zones share LEDCount and LEDLoop, so they stay in step.
            Shining = Data[52 + BaseAddress];

            // Uses the same case set as the logo switch. Mode 3 or any unknown value leaves the
            // wheel preview as it was.
            switch (Shining)
            {
                case 0:
                    // Wheel is the wheel's preview area and WheelB its zone radio button. As for
                    // the logo, both receive the same brush.
                    Wheel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
                    WheelB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
                    break;
                case 1:
                    Wheel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]));
                    WheelB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]));
                    break;
                case 2:
                    // Uses the same LEDCount as the logo pulse. When both zones are in pulse mode
                    // they brighten and dim together, even if their stored colours differ.
                    Wheel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)(Data[55 + BaseAddress] * (LEDCount / 62.0)), (byte)(Data[56 + BaseAddress] * (LEDCount / 62.0)), (byte)(Data[57 + BaseAddress] * (LEDCount / 62.0))));
                    WheelB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)(Data[55 + BaseAddress] * (LEDCount / 62.0)), (byte)(Data[56 + BaseAddress] * (LEDCount / 62.0)), (byte)(Data[57 + BaseAddress] * (LEDCount / 62.0))));
                    break;
                case 4:
                    // The six wheel stages repeat the logo's formulas exactly. Because LEDLoop is
                    // shared, two zones in spectrum mode always show the same colour at the same
                    // moment.
                    switch (LEDLoop)
                    {
                        case 0:
                            Wheel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, (byte)(255 * (LEDCount / 62.0))));
                            WheelB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, (byte)(255 * (LEDCount / 62.0))));
                            break;
                        case 1:
                            Wheel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)(255 * (LEDCount / 62.0)), 0, 255));
                            WheelB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)(255 * (LEDCount / 62.0)), 0, 255));
                            break;
                        case 2:
                            Wheel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, (byte)(255 * (LEDCount / 62.0)), 255));
                            WheelB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, (byte)(255 * (LEDCount / 62.0)), 255));
                            break;
                        case 3:
                            Wheel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 255, (byte)(255 * (LEDCount / 62.0))));
                            WheelB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 255, (byte)(255 * (LEDCount / 62.0))));
                            break;
                        case 4:
                            Wheel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)(255 * (LEDCount / 62.0)), 255, 0));
                            WheelB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)(255 * (LEDCount / 62.0)), 255, 0));
                            break;
                        case 5:
                            Wheel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, (byte)(255 * (LEDCount / 62.0)), 0));
                            WheelB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, (byte)(255 * (LEDCount / 62.0)), 0));
                            break;
                    }
                    break;
            }

            // Stage changes are checked before LEDCount moves. Rising stages (0, 2, 4) advance at
            // 61, so the next stage starts at the peak of 62. Falling stages (1, 3, 5) advance at
            // 0, and stage 5 wraps to 0. This parity lets each stage begin at the value where the
            // previous one ended.
            switch (LEDLoop)
            {
                case 0:
                case 2:
                case 4:
                    // Trace at a peak: the tick sees LEDCount 61, draws stage 0, and bumps LEDLoop
                    // to 1. The ramp below then raises LEDCount to 62 and turns it round, so the
                    // next tick draws stage 1 with red at full.
                    if (LEDCount == 61)
                    {
                        LEDLoop++;
                    }
                    break;
                case 1:
                case 3:
                    // Trace at a trough: the ramp below brings LEDCount down to 0 and turns it
                    // round. The next tick draws the falling stage once at 0, then advances here,
                    // and the ramp raises LEDCount to 1 for the new rising stage.
                    if (LEDCount == 0)
                    {
                        LEDLoop++;
                    }
                    break;
                case 5:
                    if (LEDCount == 0)
                    {
                        // Wrapping to 0 rather than incrementing keeps LEDLoop inside 0 to 5.
                        // Stage 5 ends at red, so stage 0 continues from that same colour with no
                        // jump in the preview.
                        LEDLoop = 0;
                    }
                    break;
            }
            // Counts up until it passes 61, which stops it at 62, then down to 0. With the
            // interval from SpeedSlider, a value of 10 gives 40 ms ticks, so one 124-step
            // up-and-down takes about 5 seconds.
            if (LedReverse == true)
            {
                LEDCount++;
                // LEDCount is a byte, but this branch turns the ramp as soon as it passes 61. It
                // therefore tops out at 62 and never overflows.
                if (LEDCount > 61)
                {
                    LedReverse = false;
                }
            }
            else
            {
                LEDCount--;
                // The test comes after the decrement, so LEDCount reaches 0 and is drawn once
                // before the ramp turns upward. It never drops below 0, so the byte never wraps to
                // 255.
                if (LEDCount == 0)
                {
                    LedReverse = true;
                }
            }
        }
        /// <summary>
        /// Copies the profile so the caller's array is untouched until OK, then loads the preview.
        /// The logo zone ends up in the shared controls because initLogo runs last.
        /// </summary>
        void initData(byte[] Profile)
        {
            BaseAddress = 256 * MainPage.Define.NowProfile;
            // Both arrays take the length of the caller's array. The offsets used later reach
            // BaseAddress + 78, so Profile must extend at least that far into the current
            // profile's block.
            Data = new byte[Profile.Length];
            RawData = new byte[Profile.Length];

            // Copies element by element, so later edits to Data cannot reach Profile. That matters
            // because WndProc passes EEPROMAddress.ProfileData itself, the shared store that
            // Cancel reads back from.
            for (int i = 0; i < Data.Length; i++)
            {
                Data[i] = Profile[i];
                RawData[i] = Profile[i];
            }

            // Sets only the wheel preview. Pulse shows its first colour here and the timer
            // animates it. Modes 3 and 4 leave the background as it is.
            switch (Data[52 + BaseAddress])
            {
                case 0:
                    Wheel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
                    WheelB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
                    break;
                case 1:
                    Wheel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]));
                    WheelB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]));
                    break;
                case 2:
                    Wheel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]));
                    WheelB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]));
                    break;
                case 3:
                    break;
                case 4:
                    break;
            }
            // No logo preview switch appears above, because initLogo paints LOGO and LOGOB itself
            // for modes 0, 1, 2 and 4. Running it after the wheel block also decides which zone's
            // values the shared sliders show at first.
            initLogo();
            // Sleep time is a 16-bit count of 512 ms units, shown in whole minutes. Example: bytes
            // 119 and 27 give 119 + 27 * 256 = 7031, and 7031 * 512 = 3,599,872 ms, about 60
            // minutes.
            STime.Text = Math.Round(((Data[BaseAddress + 4] + Data[BaseAddress + 5] * 256) * 512) / 1000.0 / 60.0, 0) + "";
        }
        /// <summary>
        /// Loads the logo zone's stored settings into the shared controls. Checking a mode button
        /// that was not yet checked runs LinkB_Checked, which calls initLogo again. On that second
        /// pass the button is already checked, so no further event is raised.
        /// </summary>
        void initLogo()
        {
            // FindColorPoint runs before the mode buttons below are set. It therefore picks the
            // marker's vertical base, 255 or 305, from whichever mode button is checked at that
            // moment, not from the mode stored for this zone.
            FindColorPoint(Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]);

            // Mode 3 and every value above 4 land in default. Default only checks StaticR and
            // leaves the sliders, hex field and preview as they are.
            switch (Data[25 + BaseAddress])
            {
                case 0:
                    // Checking Off raises LinkB_Checked when it was not already checked. That
                    // handler writes mode 0 for the checked zone, hides the Brightness, speed and
                    // colour panels, and sends the mode bytes and the burst.
                    Off.IsChecked = true;
                    // Stored brightness of 0 to 255 maps onto the 0 to 10 slider: 255 gives 10,
                    // and 128 gives about 5.02.
                    BrightSlider.Value = Data[26 + BaseAddress] / 25.5;
                    LOGO.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
                    LOGOB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
                    // The hex field shows 000000 in Off mode, whatever colour is stored. Writing
                    // it runs RGBText_TextChanged and PathColor. With Off checked PathColor stores
                    // nothing, but it still paints the zone preview black.
                    RGBText.Text = string.Format("{0:X2}", 0) + string.Format("{0:X2}", 0) + string.Format("{0:X2}", 0);
                    break;
                case 1:
                    // StaticR is checked before the hex field is written. PathColor, reached
                    // through RGBText below, therefore sees static mode and writes slot 1's own
                    // colour back into slot 1, leaving the bytes unchanged.
                    StaticR.IsChecked = true;
                    BrightSlider.Value = Data[26 + BaseAddress] / 25.5;
                    LOGO.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]));
                    LOGOB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]));
                    // Each byte becomes two upper-case hex digits. Example: (255, 128, 0) gives
                    // FF8000.
                    RGBText.Text = string.Format("{0:X2}", Data[28 + BaseAddress]) + string.Format("{0:X2}", Data[29 + BaseAddress]) + string.Format("{0:X2}", Data[30 + BaseAddress]);
                    break;
                case 2:
                    BrightSlider.Value = Data[26 + BaseAddress] / 25.5;
                    // Inverse of the * 3 stored by SpeedSlider_ValueChanged. Integer division
                    // means 181 also reads back as 60.
                    SpeedSlider.Value = Data[19 + BaseAddress] / 3;
                    // A count of 1 is the Default single-colour pulse; any other count selects
                    // Custom.
                    if (Data[27 + BaseAddress] == 1)
                    {
                        // Checking Default runs LinkB_Checked, which checks C1, sets the count to
                        // 1 and hides the add and delete buttons. With a stored count of 1 this
                        // leaves the bytes unchanged.
                        Default.IsChecked = true;
                    }
                    else
                    {
                        Custom.IsChecked = true;
                    }
                    LOGO.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]));
                    LOGOB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]));
                    // The seconds label is speed times the number of pulse colours.
                    Sec.Content = SpeedSlider.Value * Data[27 + BaseAddress];
                    RGBText.Text = string.Format("{0:X2}", Data[28 + BaseAddress]) + string.Format("{0:X2}", Data[29 + BaseAddress]) + string.Format("{0:X2}", Data[30 + BaseAddress]);
                    // PulseR is checked after the pulse controls are filled. If it was not already
                    // checked, its LinkB_Checked branch redraws the bar, calls initLogo once more
                    // and moves the picker to the pulse layout.
                    PulseR.IsChecked = true;
                    break;
                // Spectrum shows a fixed red preview and reads the shared bytes 18 (speed) and 17
                // (brightness).
                case 4:
                    // Red is the colour the spectrum cycle starts from. The timer replaces it with
                    // the animated colour on its next tick.
                    LOGO.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                    LOGOB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                    // Byte 18 is shared, so the logo and the wheel show the same spectrum speed.
                    // Example: 150 stored reads back as slider 50, and 152 also reads as 50
                    // through integer division.
                    SpeedSlider.Value = Data[18 + BaseAddress] / 3;
                    BrightSlider.Value = Data[17 + BaseAddress] / 25.5;
                    SpectrumR.IsChecked = true;
                    break;
                default:
                    // Checking StaticR raises LinkB_Checked, which writes mode 1 into Data for the
                    // checked zone. An unknown mode byte is therefore replaced with static as soon
                    // as the dialog shows it, and the change is sent to the device.
                    StaticR.IsChecked = true;
                    break;
            }
        }
        /// <summary>
        /// Wheel counterpart of initLogo, with every offset shifted by 27 (52 to 78 instead of 25
        /// to 51). The speed and spectrum bytes are shared with the logo.
        /// </summary>
        void initWheel()
        {
            // Follows the same order as initLogo: the hue search runs against wheel slot 1 at 55
            // to 57 before the mode buttons change.
            FindColorPoint(Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]);
            // The default branch here only rewrites byte 52 through LinkB_Checked when WheelB is
            // the checked zone, because LinkB_Checked looks at LOGOB first.
            switch (Data[52 + BaseAddress])
            {
                case 0:
                    Off.IsChecked = true;
                    BrightSlider.Value = Data[53 + BaseAddress] / 25.5;
                    Wheel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
                    WheelB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
                    RGBText.Text = string.Format("{0:X2}", 0) + string.Format("{0:X2}", 0) + string.Format("{0:X2}", 0);
                    break;
                case 1:
                    StaticR.IsChecked = true;
                    BrightSlider.Value = Data[53 + BaseAddress] / 25.5;
                    Wheel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]));
                    WheelB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]));
                    RGBText.Text = string.Format("{0:X2}", Data[55 + BaseAddress]) + string.Format("{0:X2}", Data[56 + BaseAddress]) + string.Format("{0:X2}", Data[57 + BaseAddress]);
                    break;
                case 2:
                    BrightSlider.Value = Data[53 + BaseAddress] / 25.5;
                    // Pulse speed is read from shared byte 19. Switching zones shows the same
                    // speed for both, and a speed change made with either zone selected affects
                    // both.
                    SpeedSlider.Value = Data[19 + BaseAddress] / 3;
                    // The wheel's colour count sits at 54, the same distance from its mode byte at
                    // 52 as the logo's count at 27 is from 25.
                    if (Data[54 + BaseAddress] == 1)
                    {
                        Default.IsChecked = true;
                    }
                    else
                    {
                        Custom.IsChecked = true;
                    }
                    Wheel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]));
                    WheelB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]));
                    // The seconds label is the wheel's count times the speed. Example: 3 colours
                    // at speed 20 show 60.
                    Sec.Content = SpeedSlider.Value * Data[54 + BaseAddress];
                    RGBText.Text = string.Format("{0:X2}", Data[55 + BaseAddress]) + string.Format("{0:X2}", Data[56 + BaseAddress]) + string.Format("{0:X2}", Data[57 + BaseAddress]);
                    PulseR.IsChecked = true;
                    break;
                case 4:
                    Wheel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                    WheelB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                    SpeedSlider.Value = Data[18 + BaseAddress] / 3;
                    BrightSlider.Value = Data[17 + BaseAddress] / 25.5;
                    SpectrumR.IsChecked = true;
                    break;
                default:
                    StaticR.IsChecked = true;
                    break;
            }
        }
        /// <summary>
        /// Hooked in Window_Loaded. Message 0xFF with wParam 0xA203 reloads the dialog from the
        /// shared profile store. handled stays false, so the message continues through normal
        /// processing.
        /// </summary>
        IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (Msg == 0xFF)
            {
                Int32 temp = (Int32)wParam;
                switch (temp)
                {
                    case 0xA203:
                        // A reload discards every unsaved edit in Data, because initData makes
                        // fresh copies of the shared store. It also resets BaseAddress from the
                        // current profile number.
                        initData(EEPROM.EEPROMAddress.ProfileData);
                        break;
                }
            }
            // The hook always returns IntPtr.Zero and never sets handled. That is the result
            // expected for a message the hook only observes.
            return IntPtr.Zero;
        }
        private void OK_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The press is marked handled so handlers further up the tree, including the window's
            // drag handler, treat it as consumed.
            e.Handled = true;
        }
        private void OK_MouseEnter(object sender, MouseEventArgs e)
        {
            // OK and CANCEL share these handlers and get the same hover image.
            Label L = (Label)sender;
            if (L.Name == "OK")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), Color1);
            }
            else if (L.Name == "CANCEL")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), Color1);
            }
        }
        /// <summary>
        /// Restores the normal button image when the pointer leaves OK or CANCEL. It mirrors
        /// OK_MouseEnter.
        /// </summary>
        private void OK_MouseLeave(object sender, MouseEventArgs e)
        {
            Label L = (Label)sender;
            if (L.Name == "OK")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), Color1);
            }
            else if (L.Name == "CANCEL")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), Color1);
            }
        }
        /// <summary>
        /// OK and CANCEL share this handler. A label with any other name falls through both
        /// branches and does nothing.
        /// </summary>
        private void OK_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Label L = (Label)sender;
            #region OK

            // OK writes in a fixed order: the sleep time goes into Data, Data goes into the shared
            // store, the bytes go to the device, and then the dialog closes.
            if (L.Name == "OK")
            {
                // Inverse of the conversion in initData, in integer arithmetic. Example: 60
                // minutes gives 60 * 60000 / 512 = 7031, stored as low byte 119 and high byte 27.
                int Minutes;
                // TryParse fails on a blank field or a number too large for int. In that case
                // bytes 4 and 5 keep the values loaded in initData.
                if (int.TryParse(STime.Text, out Minutes))
                {
                    // The cap keeps the count within 16 bits. Example: 600 minutes gives 600 *
                    // 60000 / 512 = 70312, which is stored as 65535 and reads back in initData as
                    // 559 minutes. 559 minutes itself gives 65507 and fits.
                    long Units = Math.Min((long)Minutes * 1000 * 60 / 512, 65535);
                    // Units % 256 is the low byte and Units / 256 the high byte, the same order
                    // initData reads them in.
                    Data[4 + BaseAddress] = (byte)(Units % 256);
                    Data[5 + BaseAddress] = (byte)(Units / 256);
                }
                // Data holds every profile, so the whole array is copied into the shared store.
                // Only this profile's block is edited in this dialog.
                for (int i = 0; i < Data.Length; i++)
                {
                    // ProfileData must be at least as long as Data, because every index is
                    // written.
                    EEPROM.EEPROMAddress.ProfileData[i] = Data[i];
                }

                // Sends offsets 17 to 77 of this block, one report each. The report carries the
                // block-relative offset i. CommandDelay is lowered to 3 for the burst and set back
                // to 10 afterwards.
                MainPage.Define.CommandDelay = 3;
                // i runs from 17 to 77 inclusive, so 61 reports are sent. Every i fits in the
                // single offset byte of the report.
                for (int i = 17; i < 78; i++)
                {
                    // Report layout: 0x00, 0xC4, 0x0F, 0x00, then the block offset and its value.
                    // Only the last two bytes change from report to report. Because the offset is
                    // block-relative, the profile number itself is not part of the report.
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)i, Data[i + BaseAddress] }, MainPage.Define.MouseDevice, 9);
                }
                // CommandDelay is set to 10 after the burst, whatever value it held before the
                // burst started.
                MainPage.Define.CommandDelay = 10;

                // Setting DialogResult closes the window. It is valid only when the dialog was
                // opened with ShowDialog.
                this.DialogResult = true;
            }
            #endregion
            #region Cancel

            else if (L.Name == "CANCEL")
            {
                // Cancel resends the stored profile bytes, undoing every change pushed live while
                // the dialog was open. Data is simply dropped.
                MainPage.Define.CommandDelay = 3;
                for (int i = 17; i < 78; i++)
                {
                    // Reads EEPROMAddress.ProfileData, not Data, so the device receives whatever
                    // the shared store holds for this block. OK is the only place in this class
                    // that writes that store.
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)i, EEPROM.EEPROMAddress.ProfileData[i + BaseAddress] }, MainPage.Define.MouseDevice, 9);
                }
                MainPage.Define.CommandDelay = 10;

                // false closes the dialog and tells a ShowDialog caller that nothing was saved.
                this.DialogResult = false;
            }
            #endregion
        }


        /// <summary>
        /// Dragging starts only from the top-left 359 by 33 strip, using the position recorded by
        /// Window_MouseMove. DragMove throws InvalidOperationException when the left button is no
        /// longer down, and that is swallowed.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (WindowMouseXY.X < 359 && WindowMouseXY.Y < 33)
                {
                    DragMove();
                }
            }
            catch (InvalidOperationException)
            {

            }
        }
        /// <summary>
        /// Last mouse position over the window, read by the drag check.
        /// </summary>
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            WindowMouseXY = Mouse.GetPosition(this);
        }
        /// <summary>
        /// The device keeps brightness as 0 to 255 and the slider as 0 to 10, at 25.5 per step.
        /// Example: slider 7 stores 178, since 178.5 is truncated. Rounding Value here re-raises
        /// this handler once with the whole number. Writes and sends happen only while the window
        /// is active, so values set during init are not written back.
        /// </summary>
        private void BrightSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                // Rounding first means the stored byte always comes from a whole step from 0 to
                // 10. Only eleven brightness values can reach Data: 0, 25, 51, 76 and so on up to
                // 255.
                BrightSlider.Value = Math.Round(BrightSlider.Value, 0);
                if (this.IsActive == true)
                {
                    // The mode comes from the radio buttons, not from Data. In Off mode no branch
                    // matches, so only the burst and the OK enabling below run.
                    if (StaticR.IsChecked.Value == true)
                    {
                        if (LOGOB.IsChecked.Value == true)
                        {
                            Data[BaseAddress + 26] = (byte)(BrightSlider.Value * 25.5);
                        }
                        else if (WheelB.IsChecked.Value == true)
                        {
                            Data[BaseAddress + 53] = (byte)(BrightSlider.Value * 25.5);
                        }
                    }
                    else if (PulseR.IsChecked.Value == true)
                    {
                        if (LOGOB.IsChecked.Value == true)
                        {
                            Data[BaseAddress + 26] = (byte)(BrightSlider.Value * 25.5);
                        }
                        else if (WheelB.IsChecked.Value == true)
                        {
                            Data[BaseAddress + 53] = (byte)(BrightSlider.Value * 25.5);
                        }
                    }
                    else if (SpectrumR.IsChecked.Value == true)
                    {
                        // Spectrum brightness is one shared byte, so both zone branches write
                        // offset 17.
                        if (LOGOB.IsChecked.Value == true)
                        {
                            Data[BaseAddress + 17] = (byte)(BrightSlider.Value * 25.5);
                        }
                        else if (WheelB.IsChecked.Value == true)
                        {
                            Data[BaseAddress + 17] = (byte)(BrightSlider.Value * 25.5);
                        }
                    }

                    // Sends offsets 17 to 72 so the mouse shows the change at once. OK still has
                    // to be pressed to keep it.
                    MainPage.Define.CommandDelay = 3;
                    for (int i = 17; i < 73; i++)
                    {
                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)i, Data[i + BaseAddress] }, MainPage.Define.MouseDevice, 9);
                    }
                    MainPage.Define.CommandDelay = 10;
                    // OK becomes available only after an edit has been pushed to the device.
                    // Window_Loaded disables it at startup.
                    OK.IsEnabled = true;
                }
            }
            catch (SystemException)
            {

            }
        }
        /// <summary>
        /// Same pattern as brightness: active window only, with the value rounded first.
        /// </summary>
        private void SpeedSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Unlike BrightSlider, the rounding happens only while the window is active. Values
            // that initLogo and initWheel set during construction are whole numbers from integer
            // division anyway.
            if (this.IsActive == true)
            {
                // When the value had a fraction, this assignment re-raises the handler. The inner
                // pass finds a whole number, writes and sends the bytes, and then the outer pass
                // writes and sends the same bytes again.
                SpeedSlider.Value = Math.Round(SpeedSlider.Value, 0);
                if (PulseR.IsChecked.Value == true)
                {
                    if (LOGOB.IsChecked.Value == true)
                    {
                        // Pulse timing is shared by both zones. Byte 19 holds value * 3, and bytes
                        // 21 to 22 and 23 to 24 each hold value * 5 as a low/high pair. Example
                        // for value 60: byte 19 = 180, and 300 splits into 44 and 1.
                        Data[19 + BaseAddress] = (byte)(SpeedSlider.Value * 3);
                        // Byte 20 is set to 0 by every pulse speed change, whichever zone is
                        // selected.
                        Data[20 + BaseAddress] = (byte)(0);
                        Data[21 + BaseAddress] = (byte)((SpeedSlider.Value * 5) % 256);
                        Data[22 + BaseAddress] = (byte)((SpeedSlider.Value * 5) / 256);
                        Data[23 + BaseAddress] = (byte)((SpeedSlider.Value * 5) % 256);
                        Data[24 + BaseAddress] = (byte)((SpeedSlider.Value * 5) / 256);
                        // Example: slider 20 with 3 logo colours shows 60 in the seconds label.
                        Sec.Content = SpeedSlider.Value * Data[27 + BaseAddress];
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        Data[19 + BaseAddress] = (byte)(SpeedSlider.Value * 3);
                        Data[20 + BaseAddress] = (byte)(0);
                        Data[21 + BaseAddress] = (byte)((SpeedSlider.Value * 5) % 256);
                        Data[22 + BaseAddress] = (byte)((SpeedSlider.Value * 5) / 256);
                        Data[23 + BaseAddress] = (byte)((SpeedSlider.Value * 5) % 256);
                        Data[24 + BaseAddress] = (byte)((SpeedSlider.Value * 5) / 256);
                        Sec.Content = SpeedSlider.Value * Data[27 + BaseAddress];
                    }
                }
                else if (SpectrumR.IsChecked.Value == true)
                {
                    // Spectrum speed is the single byte 18, shared by both zones and also stored
                    // as value * 3.
                    Data[18 + BaseAddress] = (byte)(SpeedSlider.Value * 3);
                }

                MainPage.Define.CommandDelay = 3;
                for (int i = 17; i < 73; i++)
                {
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)i, Data[i + BaseAddress] }, MainPage.Define.MouseDevice, 9);
                }
                MainPage.Define.CommandDelay = 10;
                OK.IsEnabled = true;
            }

            // This line sits outside the IsActive check, so the animation speed follows every
            // slider change, including those made by initLogo and initWheel. Example: slider 25
            // gives a 100 ms tick.
            ShowLEDMode.Interval = new TimeSpan(0, 0, 0, 0, (int)(4 * SpeedSlider.Value));
        }
        #region PulseSet

        /// <summary>
        /// Adds a pulse colour by copying colour 1 into the slot at index count (0-based), before
        /// the count is raised. At most 8 colours are kept. Example: with count 3, bytes 28 to 30
        /// go to 37 to 39 and count becomes 4.
        /// </summary>
        private void ADDST_Click(object sender, RoutedEventArgs e)
        {
            // The try guards only the copy. The count increment below runs even if the copy
            // throws.
            try
            {
                // The new slot starts as a copy of slot 1, whichever slot button is checked.
                // Without a recolour it repeats the first colour.
                if (LOGOB.IsChecked.Value == true && Data[BaseAddress + 27] < 8)
                {
                    // Index check for count 7: 28 + 7 * 3 = 49, the first byte of slot 8. That is
                    // the last slot that fits before the wheel's mode byte at 52, so count 8 is
                    // refused.
                    Data[BaseAddress + 28 + Data[BaseAddress + 27] * 3] = Data[BaseAddress + 28];
                    Data[BaseAddress + 29 + Data[BaseAddress + 27] * 3] = Data[BaseAddress + 29];
                    Data[BaseAddress + 30 + Data[BaseAddress + 27] * 3] = Data[BaseAddress + 30];
                }
                else if (WheelB.IsChecked.Value == true && Data[BaseAddress + 54] < 8)
                {
                    Data[BaseAddress + 55 + Data[BaseAddress + 54] * 3] = Data[BaseAddress + 55];
                    Data[BaseAddress + 56 + Data[BaseAddress + 54] * 3] = Data[BaseAddress + 56];
                    Data[BaseAddress + 57 + Data[BaseAddress + 54] * 3] = Data[BaseAddress + 57];
                }
            }
            catch (SystemException)
            {

            }

            if (LOGOB.IsChecked.Value == true)
            {
                if (Data[BaseAddress + 27] < 8)
                {
                    // Raised only below 8. At 8 the count stays the same and the bar is redrawn as
                    // before.
                    Data[BaseAddress + 27]++;
                }
                // Redrawing the bar also checks Default or Custom from the new count. From 2
                // colours upward that is Custom, so the add and delete buttons stay visible.
                ShowCustomPulse(27);
            }
            else if (WheelB.IsChecked.Value == true)
            {
                if (Data[BaseAddress + 54] < 8)
                {
                    Data[BaseAddress + 54]++;
                }
                ShowCustomPulse(54);
            }
        }
        /// <summary>
        /// Deletes the checked slot by shifting every later triplet down three bytes through slot
        /// 8. Example: C3 on the logo copies 37 to 51 into 34 to 48. The last triplet keeps its old
        /// bytes. With C8 checked nothing moves and only the count drops.
        /// </summary>
        private void DELST_Click(object sender, RoutedEventArgs e)
        {
            // The checked slot button decides what is removed. If no C button is checked, nothing
            // moves but the count still drops by one.
            if (LOGOB.IsChecked.Value == true)
            {
                if (C1.IsChecked.Value == true)
                {
                    // C1 on the logo moves 21 bytes, 31 to 51, down into 28 to 48, so slot 2
                    // becomes slot 1.
                    for (int i = 0; i <= 20; i++)
                    {
                        Data[BaseAddress + 28 + i] = Data[BaseAddress + 31 + i];
                    }
                }
                else if (C2.IsChecked.Value == true)
                {
                    for (int i = 0; i <= 17; i++)
                    {
                        Data[BaseAddress + 31 + i] = Data[BaseAddress + 34 + i];
                    }
                }
                else if (C3.IsChecked.Value == true)
                {
                    for (int i = 0; i <= 14; i++)
                    {
                        Data[BaseAddress + 34 + i] = Data[BaseAddress + 37 + i];
                    }
                }
                else if (C4.IsChecked.Value == true)
                {
                    for (int i = 0; i <= 11; i++)
                    {
                        Data[BaseAddress + 37 + i] = Data[BaseAddress + 40 + i];
                    }
                }
                else if (C5.IsChecked.Value == true)
                {
                    for (int i = 0; i <= 8; i++)
                    {
                        Data[BaseAddress + 40 + i] = Data[BaseAddress + 43 + i];
                    }
                }
                else if (C6.IsChecked.Value == true)
                {
                    for (int i = 0; i <= 5; i++)
                    {
                        Data[BaseAddress + 43 + i] = Data[BaseAddress + 46 + i];
                    }
                }
                else if (C7.IsChecked.Value == true)
                {
                    for (int i = 0; i <= 2; i++)
                    {
                        Data[BaseAddress + 46 + i] = Data[BaseAddress + 49 + i];
                    }
                }
                // The count never goes below 1.
                if (Data[BaseAddress + 27] > 1)
                {
                    Data[BaseAddress + 27]--;
                }
                // At a count of 1, ShowCustomPulse checks Default. Its handler hides the add and
                // delete buttons and checks C1.
                ShowCustomPulse(27);
            }
            else if (WheelB.IsChecked.Value == true)
            {
                // Wheel slots shift the same way, 27 bytes higher. Example: C1 moves 58 to 78 into
                // 55 to 75.
                if (C1.IsChecked.Value == true)
                {
                    for (int i = 0; i <= 20; i++)
                    {
                        Data[BaseAddress + 55 + i] = Data[BaseAddress + 58 + i];
                    }
                }
                else if (C2.IsChecked.Value == true)
                {
                    for (int i = 0; i <= 17; i++)
                    {
                        Data[BaseAddress + 58 + i] = Data[BaseAddress + 61 + i];
                    }
                }
                else if (C3.IsChecked.Value == true)
                {
                    for (int i = 0; i <= 14; i++)
                    {
                        Data[BaseAddress + 61 + i] = Data[BaseAddress + 64 + i];
                    }
                }
                else if (C4.IsChecked.Value == true)
                {
                    for (int i = 0; i <= 11; i++)
                    {
                        Data[BaseAddress + 64 + i] = Data[BaseAddress + 67 + i];
                    }
                }
                else if (C5.IsChecked.Value == true)
                {
                    for (int i = 0; i <= 8; i++)
                    {
                        Data[BaseAddress + 67 + i] = Data[BaseAddress + 70 + i];
                    }
                }
                else if (C6.IsChecked.Value == true)
                {
                    for (int i = 0; i <= 5; i++)
                    {
                        Data[BaseAddress + 70 + i] = Data[BaseAddress + 73 + i];
                    }
                }
                else if (C7.IsChecked.Value == true)
                {
                    for (int i = 0; i <= 2; i++)
                    {
                        Data[BaseAddress + 73 + i] = Data[BaseAddress + 76 + i];
                    }
                }
                if (Data[BaseAddress + 54] > 1)
                {
                    Data[BaseAddress + 54]--;
                }
                ShowCustomPulse(54);
            }
        }

        /// <summary>
        /// Redraws the pulse bar and slot markers for the zone whose colour count sits at offset
        /// Number (27 for logo, 54 for wheel). With n colours the bar is cut into n equal parts,
        /// each black at its edges with its colour at the centre, so stops fall at multiples of 1 /
        /// (2n). Example for n = 2: black at 0, colour 1 at 0.25, black at 0.5, colour 2 at 0.75,
        /// black at 1.0. A count outside 1 to 8 adds no stops.
        /// </summary>
        void ShowCustomPulse(int Number)
        {
            System.Windows.Media.GradientStopCollection gsc;
            // A fresh collection is built on each call, so no stops from a previous count remain
            // on the bar.
            gsc = new System.Windows.Media.GradientStopCollection();

            // The label takes SpeedSlider.Value as it stands, so it follows the slider's last
            // position, not necessarily the stored byte.
            Sec.Content = SpeedSlider.Value * Data[Number + BaseAddress];

            // Checking Default or Custom runs LinkB_Checked. Default in turn sets the count to 1
            // and calls this method again, which then finds Default already checked.
            if (Data[Number + BaseAddress] == 1)
            {
                Default.IsChecked = true;
            }
            else
            {
                Custom.IsChecked = true;
            }

            // Only the count selects the case. Inside each case the colour bytes are chosen again
            // from the zone buttons, so Number is expected to belong to the checked zone.
            switch (Data[Number + BaseAddress])
            {
                case 1:
                    // Slot buttons beyond the count are disabled as well as hidden, so they cannot
                    // be clicked.
                    C1.IsEnabled = true;
                    C2.IsEnabled = false;
                    C3.IsEnabled = false;
                    C4.IsEnabled = false;
                    C5.IsEnabled = false;
                    C6.IsEnabled = false;
                    C7.IsEnabled = false;
                    C8.IsEnabled = false;

                    C1.Visibility = System.Windows.Visibility.Visible;
                    C2.Visibility = System.Windows.Visibility.Hidden;
                    C3.Visibility = System.Windows.Visibility.Hidden;
                    C4.Visibility = System.Windows.Visibility.Hidden;
                    C5.Visibility = System.Windows.Visibility.Hidden;
                    C6.Visibility = System.Windows.Visibility.Hidden;
                    C7.Visibility = System.Windows.Visibility.Hidden;
                    C8.Visibility = System.Windows.Visibility.Hidden;

                    // Markers sit at each segment's centre on the 328-wide bar, at (2s - 1) * 328
                    // / (2n), minus half the marker width. Example for n = 1: 164 - 8 = 156.
                    C1.Margin = new Thickness((164 - C1.Width / 2), 0, 0, 0);
                    // Every bar starts black at 0.0 and ends black at 1.0, with each colour at the
                    // centre of its segment.
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 0.0));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress]))));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress]))));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0));
                    break;
                case 2:
                    C1.IsEnabled = true;
                    C2.IsEnabled = true;
                    C3.IsEnabled = false;
                    C4.IsEnabled = false;
                    C5.IsEnabled = false;
                    C6.IsEnabled = false;
                    C7.IsEnabled = false;
                    C8.IsEnabled = false;

                    C1.Visibility = System.Windows.Visibility.Visible;
                    C2.Visibility = System.Windows.Visibility.Visible;
                    C3.Visibility = System.Windows.Visibility.Hidden;
                    C4.Visibility = System.Windows.Visibility.Hidden;
                    C5.Visibility = System.Windows.Visibility.Hidden;
                    C6.Visibility = System.Windows.Visibility.Hidden;
                    C7.Visibility = System.Windows.Visibility.Hidden;
                    C8.Visibility = System.Windows.Visibility.Hidden;

                    // n = 2 gives centres at 82 and 246.
                    C1.Margin = new Thickness((82 - C1.Width / 2), 0, 0, 0);
                    C2.Margin = new Thickness((246 - C2.Width / 2), 0, 0, 0);
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 0.0));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress]))));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress]))));
                    }
                    // Each inner boundary gets two black stops at the same offset. Both are black,
                    // so the boundary is a single black point between neighbouring segments. For n
                    // = 2 it lies at 0.5.
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 2));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 2));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[31 + BaseAddress], Data[32 + BaseAddress], Data[33 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 3));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[58 + BaseAddress], Data[59 + BaseAddress], Data[60 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 3));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0));
                    break;
                case 3:
                    C1.IsEnabled = true;
                    C2.IsEnabled = true;
                    C3.IsEnabled = true;
                    C4.IsEnabled = false;
                    C5.IsEnabled = false;
                    C6.IsEnabled = false;
                    C7.IsEnabled = false;
                    C8.IsEnabled = false;

                    C1.Visibility = System.Windows.Visibility.Visible;
                    C2.Visibility = System.Windows.Visibility.Visible;
                    C3.Visibility = System.Windows.Visibility.Visible;
                    C4.Visibility = System.Windows.Visibility.Hidden;
                    C5.Visibility = System.Windows.Visibility.Hidden;
                    C6.Visibility = System.Windows.Visibility.Hidden;
                    C7.Visibility = System.Windows.Visibility.Hidden;
                    C8.Visibility = System.Windows.Visibility.Hidden;

                    // Centres for n = 3 are 328 / 6 times 1, 3 and 5: about 54.67, 164 and 273.33.
                    C1.Margin = new Thickness((54.666666666666664 - C1.Width / 2), 0, 0, 0);
                    C2.Margin = new Thickness((164 - C2.Width / 2), 0, 0, 0);
                    C3.Margin = new Thickness((273.3333333333333 - C3.Width / 2), 0, 0, 0);
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 0.0));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress]))));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress]))));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 2));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 2));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[31 + BaseAddress], Data[32 + BaseAddress], Data[33 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 3));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[58 + BaseAddress], Data[59 + BaseAddress], Data[60 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 3));
                    }
                    // For n = 3 the stops fall at multiples of 1/6: colours at 1/6, 1/2 and 5/6,
                    // black at 0, 1/3, 2/3 and 1.
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 4));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 4));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[34 + BaseAddress], Data[35 + BaseAddress], Data[36 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 5));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[61 + BaseAddress], Data[62 + BaseAddress], Data[63 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 5));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0));
                    break;
                case 4:
                    C1.IsEnabled = true;
                    C2.IsEnabled = true;
                    C3.IsEnabled = true;
                    C4.IsEnabled = true;
                    C5.IsEnabled = false;
                    C6.IsEnabled = false;
                    C7.IsEnabled = false;
                    C8.IsEnabled = false;

                    C1.Visibility = System.Windows.Visibility.Visible;
                    C2.Visibility = System.Windows.Visibility.Visible;
                    C3.Visibility = System.Windows.Visibility.Visible;
                    C4.Visibility = System.Windows.Visibility.Visible;
                    C5.Visibility = System.Windows.Visibility.Hidden;
                    C6.Visibility = System.Windows.Visibility.Hidden;
                    C7.Visibility = System.Windows.Visibility.Hidden;
                    C8.Visibility = System.Windows.Visibility.Hidden;

                    // n = 4 gives a segment width of 82, so the centres are 41, 123, 205 and 287.
                    C1.Margin = new Thickness((41 - C1.Width / 2), 0, 0, 0);
                    C2.Margin = new Thickness((123 - C2.Width / 2), 0, 0, 0);
                    C3.Margin = new Thickness((205 - C3.Width / 2), 0, 0, 0);
                    C4.Margin = new Thickness((287 - C4.Width / 2), 0, 0, 0);
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 0.0));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress]))));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress]))));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 2));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 2));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[31 + BaseAddress], Data[32 + BaseAddress], Data[33 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 3));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[58 + BaseAddress], Data[59 + BaseAddress], Data[60 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 3));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 4));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 4));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[34 + BaseAddress], Data[35 + BaseAddress], Data[36 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 5));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[61 + BaseAddress], Data[62 + BaseAddress], Data[63 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 5));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 6));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 6));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        // Slot 4 sits at 37 to 39 for the logo and 64 to 66 for the wheel, three
                        // bytes per slot past each zone's first colour. Its stop is at 7/8.
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[37 + BaseAddress], Data[38 + BaseAddress], Data[39 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 7));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[64 + BaseAddress], Data[65 + BaseAddress], Data[66 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 7));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0));
                    break;
                case 5:
                    C1.IsEnabled = true;
                    C2.IsEnabled = true;
                    C3.IsEnabled = true;
                    C4.IsEnabled = true;
                    C5.IsEnabled = true;
                    C6.IsEnabled = false;
                    C7.IsEnabled = false;
                    C8.IsEnabled = false;

                    C1.Visibility = System.Windows.Visibility.Visible;
                    C2.Visibility = System.Windows.Visibility.Visible;
                    C3.Visibility = System.Windows.Visibility.Visible;
                    C4.Visibility = System.Windows.Visibility.Visible;
                    C5.Visibility = System.Windows.Visibility.Visible;
                    C6.Visibility = System.Windows.Visibility.Hidden;
                    C7.Visibility = System.Windows.Visibility.Hidden;
                    C8.Visibility = System.Windows.Visibility.Hidden;

                    // n = 5 gives a segment width of 65.6, with centres at 32.8, 98.4, 164, 229.6
                    // and 295.2.
                    C1.Margin = new Thickness((32.8 - C1.Width / 2), 0, 0, 0);
                    C2.Margin = new Thickness((98.39999999999999 - C2.Width / 2), 0, 0, 0);
                    C3.Margin = new Thickness((164 - C3.Width / 2), 0, 0, 0);
                    C4.Margin = new Thickness((229.59999999999997 - C4.Width / 2), 0, 0, 0);
                    C5.Margin = new Thickness((295.2 - C5.Width / 2), 0, 0, 0);
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 0.0));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress]))));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress]))));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 2));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 2));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[31 + BaseAddress], Data[32 + BaseAddress], Data[33 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 3));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[58 + BaseAddress], Data[59 + BaseAddress], Data[60 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 3));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 4));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 4));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[34 + BaseAddress], Data[35 + BaseAddress], Data[36 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 5));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[61 + BaseAddress], Data[62 + BaseAddress], Data[63 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 5));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 6));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 6));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[37 + BaseAddress], Data[38 + BaseAddress], Data[39 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 7));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[64 + BaseAddress], Data[65 + BaseAddress], Data[66 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 7));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 8));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 8));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        // Slot 5 sits at 40 to 42 or 67 to 69, with its colour at 9/10 of the bar.
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[40 + BaseAddress], Data[41 + BaseAddress], Data[42 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 9));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[67 + BaseAddress], Data[68 + BaseAddress], Data[69 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 9));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0));
                    break;
                case 6:
                    C1.IsEnabled = true;
                    C2.IsEnabled = true;
                    C3.IsEnabled = true;
                    C4.IsEnabled = true;
                    C5.IsEnabled = true;
                    C6.IsEnabled = true;
                    C7.IsEnabled = false;
                    C8.IsEnabled = false;

                    C1.Visibility = System.Windows.Visibility.Visible;
                    C2.Visibility = System.Windows.Visibility.Visible;
                    C3.Visibility = System.Windows.Visibility.Visible;
                    C4.Visibility = System.Windows.Visibility.Visible;
                    C5.Visibility = System.Windows.Visibility.Visible;
                    C6.Visibility = System.Windows.Visibility.Visible;
                    C7.Visibility = System.Windows.Visibility.Hidden;
                    C8.Visibility = System.Windows.Visibility.Hidden;

                    // n = 6 gives a width of about 54.67. The centres start at 27.33 and step by
                    // that width.
                    C1.Margin = new Thickness((27.333333333333332 - C1.Width / 2), 0, 0, 0);
                    C2.Margin = new Thickness((82 - C2.Width / 2), 0, 0, 0);
                    C3.Margin = new Thickness((136.66666666666666 - C3.Width / 2), 0, 0, 0);
                    C4.Margin = new Thickness((191.33333333333331 - C4.Width / 2), 0, 0, 0);
                    C5.Margin = new Thickness((246 - C5.Width / 2), 0, 0, 0);
                    C6.Margin = new Thickness((300.66666666666663 - C6.Width / 2), 0, 0, 0);
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 0.0));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress]))));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress]))));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 2));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 2));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[31 + BaseAddress], Data[32 + BaseAddress], Data[33 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 3));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[58 + BaseAddress], Data[59 + BaseAddress], Data[60 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 3));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 4));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 4));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[34 + BaseAddress], Data[35 + BaseAddress], Data[36 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 5));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[61 + BaseAddress], Data[62 + BaseAddress], Data[63 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 5));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 6));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 6));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[37 + BaseAddress], Data[38 + BaseAddress], Data[39 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 7));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[64 + BaseAddress], Data[65 + BaseAddress], Data[66 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 7));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 8));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 8));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[40 + BaseAddress], Data[41 + BaseAddress], Data[42 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 9));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[67 + BaseAddress], Data[68 + BaseAddress], Data[69 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 9));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 10));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 10));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        // Slot 6 sits at 43 to 45 or 70 to 72, with its colour at 11/12 ≈ 0.917.
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[43 + BaseAddress], Data[44 + BaseAddress], Data[45 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 11));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[70 + BaseAddress], Data[71 + BaseAddress], Data[72 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 11));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0));
                    break;
                case 7:
                    C1.IsEnabled = true;
                    C2.IsEnabled = true;
                    C3.IsEnabled = true;
                    C4.IsEnabled = true;
                    C5.IsEnabled = true;
                    C6.IsEnabled = true;
                    C7.IsEnabled = true;
                    C8.IsEnabled = false;

                    C1.Visibility = System.Windows.Visibility.Visible;
                    C2.Visibility = System.Windows.Visibility.Visible;
                    C3.Visibility = System.Windows.Visibility.Visible;
                    C4.Visibility = System.Windows.Visibility.Visible;
                    C5.Visibility = System.Windows.Visibility.Visible;
                    C6.Visibility = System.Windows.Visibility.Visible;
                    C7.Visibility = System.Windows.Visibility.Visible;
                    C8.Visibility = System.Windows.Visibility.Hidden;

                    // n = 7 gives a width of about 46.86. Slot 4 lands on the bar's middle at 164.
                    C1.Margin = new Thickness((23.428571428571427 - C1.Width / 2), 0, 0, 0);
                    C2.Margin = new Thickness((70.28571428571428 - C2.Width / 2), 0, 0, 0);
                    C3.Margin = new Thickness((117.14285714285714 - C3.Width / 2), 0, 0, 0);
                    C4.Margin = new Thickness((164 - C4.Width / 2), 0, 0, 0);
                    C5.Margin = new Thickness((210.85714285714283 - C5.Width / 2), 0, 0, 0);
                    C6.Margin = new Thickness((257.7142857142857 - C6.Width / 2), 0, 0, 0);
                    C7.Margin = new Thickness((304.57142857142856 - C7.Width / 2), 0, 0, 0);
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 0.0));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress]))));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress]))));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 2));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 2));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[31 + BaseAddress], Data[32 + BaseAddress], Data[33 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 3));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[58 + BaseAddress], Data[59 + BaseAddress], Data[60 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 3));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 4));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 4));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[34 + BaseAddress], Data[35 + BaseAddress], Data[36 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 5));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[61 + BaseAddress], Data[62 + BaseAddress], Data[63 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 5));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 6));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 6));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[37 + BaseAddress], Data[38 + BaseAddress], Data[39 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 7));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[64 + BaseAddress], Data[65 + BaseAddress], Data[66 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 7));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 8));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 8));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[40 + BaseAddress], Data[41 + BaseAddress], Data[42 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 9));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[67 + BaseAddress], Data[68 + BaseAddress], Data[69 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 9));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 10));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 10));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[43 + BaseAddress], Data[44 + BaseAddress], Data[45 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 11));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[70 + BaseAddress], Data[71 + BaseAddress], Data[72 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 11));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 12));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 12));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        // Slot 7 sits at 46 to 48 or 73 to 75, with its colour at 13/14 ≈ 0.929.
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[46 + BaseAddress], Data[47 + BaseAddress], Data[48 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 13));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[73 + BaseAddress], Data[74 + BaseAddress], Data[75 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 13));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0));
                    break;
                case 8:
                    C1.IsEnabled = true;
                    C2.IsEnabled = true;
                    C3.IsEnabled = true;
                    C4.IsEnabled = true;
                    C5.IsEnabled = true;
                    C6.IsEnabled = true;
                    C7.IsEnabled = true;
                    C8.IsEnabled = true;

                    C1.Visibility = System.Windows.Visibility.Visible;
                    C2.Visibility = System.Windows.Visibility.Visible;
                    C3.Visibility = System.Windows.Visibility.Visible;
                    C4.Visibility = System.Windows.Visibility.Visible;
                    C5.Visibility = System.Windows.Visibility.Visible;
                    C6.Visibility = System.Windows.Visibility.Visible;
                    C7.Visibility = System.Windows.Visibility.Visible;
                    C8.Visibility = System.Windows.Visibility.Visible;

                    // n = 8 gives a width of 41. The centres are 20.5 in from each end and 41
                    // apart.
                    C1.Margin = new Thickness((20.5 - C1.Width / 2), 0, 0, 0);
                    C2.Margin = new Thickness((61.5 - C2.Width / 2), 0, 0, 0);
                    C3.Margin = new Thickness((102.5 - C3.Width / 2), 0, 0, 0);
                    C4.Margin = new Thickness((143.5 - C4.Width / 2), 0, 0, 0);
                    C5.Margin = new Thickness((184.5 - C5.Width / 2), 0, 0, 0);
                    C6.Margin = new Thickness((225.5 - C6.Width / 2), 0, 0, 0);
                    C7.Margin = new Thickness((266.5 - C7.Width / 2), 0, 0, 0);
                    C8.Margin = new Thickness((307.5 - C8.Width / 2), 0, 0, 0);
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 0.0));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress]))));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress]))));
                    }

                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 2));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 2));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[31 + BaseAddress], Data[32 + BaseAddress], Data[33 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 3));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[58 + BaseAddress], Data[59 + BaseAddress], Data[60 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 3));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 4));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 4));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[34 + BaseAddress], Data[35 + BaseAddress], Data[36 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 5));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[61 + BaseAddress], Data[62 + BaseAddress], Data[63 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 5));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 6));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 6));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[37 + BaseAddress], Data[38 + BaseAddress], Data[39 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 7));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[64 + BaseAddress], Data[65 + BaseAddress], Data[66 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 7));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 8));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 8));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[40 + BaseAddress], Data[41 + BaseAddress], Data[42 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 9));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[67 + BaseAddress], Data[68 + BaseAddress], Data[69 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 9));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 10));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 10));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[43 + BaseAddress], Data[44 + BaseAddress], Data[45 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 11));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[70 + BaseAddress], Data[71 + BaseAddress], Data[72 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 11));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 12));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 12));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[46 + BaseAddress], Data[47 + BaseAddress], Data[48 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 13));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[73 + BaseAddress], Data[74 + BaseAddress], Data[75 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 13));
                    }

                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 14));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), (1.0 / (2 * Data[Number + BaseAddress])) * 14));
                    if (LOGOB.IsChecked.Value == true)
                    {
                        // Slot 8 uses the last three bytes of each zone's colour table, 49 to 51
                        // for the logo and 76 to 78 for the wheel. Its stop is at 15/16 = 0.9375.
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[49 + BaseAddress], Data[50 + BaseAddress], Data[51 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 15));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, Data[76 + BaseAddress], Data[77 + BaseAddress], Data[78 + BaseAddress]), (1.0 / (2 * Data[Number + BaseAddress])) * 15));
                    }
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 1.0));
                    break;
            }
            // Assigning a new collection swaps the whole gradient in one step.
            PulseBar.GradientStops = gsc;
            // Redraws during construction enable OK too, but Window_Loaded disables it again
            // before the user can act.
            OK.IsEnabled = true;
        }
        #endregion
        
        /// <summary>
        /// One handler serves the mode, pulse-type and colour-slot radio buttons, told apart by
        /// Name. Each branch edits Data for the selected zone, and offsets 17 to 72 are then all
        /// sent so the mouse follows the choice at once. Any SystemException, such as reading Value
        /// from a null IsChecked, skips the rest, including the send.
        /// </summary>
        private void LinkB_Checked(object sender, RoutedEventArgs e)
        {
            // The cast expects a RadioButton. Anything else throws InvalidCastException, which is
            // a SystemException, so the catch below swallows it.
            try
            {
                RadioButton R = (RadioButton)sender;
                // Names are compared in turn, so each event runs at most one branch and then the
                // shared burst.
                if (R.Name == "Off")
                {
                    // LOGOB is tested first. If neither zone button is checked, Data keeps its
                    // mode bytes but the layout still changes.
                    if (LOGOB.IsChecked.Value == true)
                    {
                        Data[25 + BaseAddress] = 0;
                        // Only the preview area turns black. The LOGOB button keeps the colour it
                        // had.
                        LOGO.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        Data[BaseAddress + 52] = 0;
                        Wheel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
                    }
                    // Off hides brightness, speed and colour controls and moves the sleep field to
                    // position (450, 125).
                    Brightness.Visibility = System.Windows.Visibility.Hidden;
                    SpeedGrid.Visibility = System.Windows.Visibility.Hidden;
                    SleepMode.Margin = new Thickness(450, 125, 0, 0);
                    ColorControl.Visibility = System.Windows.Visibility.Hidden;

                    // Both mode bytes are sent at once, ahead of the full burst at the end.
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 25, Data[25 + BaseAddress] }, MainPage.Define.MouseDevice, 9);
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 52, Data[52 + BaseAddress] }, MainPage.Define.MouseDevice, 9);
                }
                else if (R.Name == "StaticR")
                {
                    if (LOGOB.IsChecked.Value == true)
                    {
                        // Mode 1 is written before initLogo runs. initLogo then takes its static
                        // branch and restores brightness and the hex field. StaticR is already
                        // checked, so that call raises no new event.
                        Data[BaseAddress + 25] = 1;
                        LOGO.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]));
                        initLogo();
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        Data[BaseAddress + 52] = 1;
                        Wheel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]));
                        initWheel();
                    }
                    // Static mode hides the pulse controls and moves the picker back to the static
                    // layout (top 87).
                    Custom.Visibility = Visibility.Hidden;
                    Default.Visibility = Visibility.Hidden;
                    PulseSelect.Visibility = Visibility.Hidden;
                    ColorSelect.Margin = new Thickness(19, 87, 54, 10);
                    // The sleep field sits at (390, 139) in every mode except Off.
                    SleepMode.Margin = new Thickness(390, 139, 0, 0);
                    SpeedGrid.Visibility = System.Windows.Visibility.Hidden;
                    Brightness.Visibility = System.Windows.Visibility.Visible;

                    // Background image for the colour panel in static mode. The pulse branch swaps
                    // in a different image.
                    MainPage.LabelSet.BackGround(ColorControl, new Uri("pack://application:,,,/Resources/L10MAIR/StaticBG.png", UriKind.Absolute));

                    ColorControl.Visibility = System.Windows.Visibility.Visible;

                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 25, Data[25 + BaseAddress] }, MainPage.Define.MouseDevice, 9);
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 52, Data[52 + BaseAddress] }, MainPage.Define.MouseDevice, 9);
                }
                else if (R.Name == "PulseR")
                {
                    if (LOGOB.IsChecked.Value == true)
                    {
                        // Mode 2 is written before ShowCustomPulse and initLogo. initLogo
                        // therefore takes its pulse branch and restores the speed, the count and
                        // the Default or Custom choice from Data.
                        Data[BaseAddress + 25] = 2;
                        Sec.Content = SpeedSlider.Value * Data[BaseAddress + 27];
                        ShowCustomPulse(27);
                        initLogo();
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        Data[BaseAddress + 52] = 2;
                        Sec.Content = SpeedSlider.Value * Data[BaseAddress + 54];
                        ShowCustomPulse(54);
                        initWheel();
                    }
                    // Selecting C1 makes the next colour edit land in slot 1.
                    C1.IsChecked = true;
                    Custom.Visibility = Visibility.Visible;
                    Default.Visibility = Visibility.Visible;
                    PulseSelect.Visibility = Visibility.Visible;
                    SpeedGrid.Visibility = System.Windows.Visibility.Visible;
                    Brightness.Visibility = System.Windows.Visibility.Visible;
                    SleepMode.Margin = new Thickness(390, 139, 0, 0);
                    // The pulse layout places the picker 50 pixels lower than static.
                    // FindColorPoint and the click handler use the matching vertical base.
                    ColorSelect.Margin = new Thickness(19, 137, 54, 10);
                    MainPage.LabelSet.BackGround(ColorControl, new Uri("pack://application:,,,/Resources/L10MAIR/PulseBG.png", UriKind.Absolute));
                    ColorControl.Visibility = System.Windows.Visibility.Visible;

                    // This overwrites the label set by initLogo with the speed times byte 21, the
                    // low byte of speed × 5. Example: with byte 21 at 100 and the slider at 20, it
                    // shows 2000.
                    Sec.Content = SpeedSlider.Value * Data[21 + BaseAddress];

                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 25, Data[25 + BaseAddress] }, MainPage.Define.MouseDevice, 9);
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 52, Data[52 + BaseAddress] }, MainPage.Define.MouseDevice, 9);
                }
                else if (R.Name == "SpectrumR")
                {
                    if (LOGOB.IsChecked.Value == true)
                    {
                        // Spectrum is written as 4. No button in this window writes mode 3.
                        Data[BaseAddress + 25] = 4;
                        Sec.Content = Data[27 + BaseAddress] * SpeedSlider.Value;
                        initLogo();
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        Data[BaseAddress + 52] = 4;
                        Sec.Content = Data[54 + BaseAddress] * SpeedSlider.Value;
                        initWheel();
                    }
                    // The spectrum bar is a fixed six-colour gradient in steps of 0.2, independent
                    // of the stored colours.
                    System.Windows.Media.GradientStopCollection gsc;
                    gsc = new System.Windows.Media.GradientStopCollection();
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 255, 0, 0), 0.0));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 128, 0, 128), 0.2));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 0, 255), 0.4));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 128, 128), 0.6));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 0, 255, 0), 0.8));
                    gsc.Add(new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 128, 128, 0), 1));
                    // This is the same brush that ShowCustomPulse fills. Any later PathColor call,
                    // which always redraws the pulse bar, replaces this spectrum gradient.
                    PulseBar.GradientStops = gsc;
                    SpeedGrid.Visibility = System.Windows.Visibility.Visible;
                    Brightness.Visibility = System.Windows.Visibility.Visible;
                    SleepMode.Margin = new Thickness(390, 139, 0, 0);
                    // The colour panel is hidden because the spectrum colours are fixed and cannot
                    // be picked.
                    ColorControl.Visibility = System.Windows.Visibility.Hidden;
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 25, Data[25 + BaseAddress] }, MainPage.Define.MouseDevice, 9);
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 52, Data[52 + BaseAddress] }, MainPage.Define.MouseDevice, 9);
                }
                else if (R.Name == "Default")
                {
                    // C1 is checked before the count becomes 1, so the selected slot is the one
                    // that stays visible.
                    C1.IsChecked = true;
                    if (LOGOB.IsChecked.Value == true)
                    {
                        Data[BaseAddress + 27] = 1;
                        ShowCustomPulse(27);
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        Data[BaseAddress + 54] = 1;
                        ShowCustomPulse(54);
                    }

                    // A single-colour pulse has nothing to add or delete, so both buttons stay
                    // hidden until Custom is checked.
                    ADDST.Visibility = System.Windows.Visibility.Hidden;
                    DELST.Visibility = System.Windows.Visibility.Hidden;
                }
                else if (R.Name == "Custom")
                {
                    // Custom only shows the buttons. The count stays as it was until ADDST or
                    // DELST changes it.
                    ADDST.Visibility = System.Windows.Visibility.Visible;
                    DELST.Visibility = System.Windows.Visibility.Visible;
                }
                else if (R.Name == "C1")
                {
                    // Showing a slot's colour writes RGBText, which runs RGBText_TextChanged and
                    // PathColor. This slot is already checked, so the same colour is written back
                    // to it.
                    if (LOGOB.IsChecked.Value == true)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 28]) + string.Format("{0:X2}", Data[BaseAddress + 29]) + string.Format("{0:X2}", Data[BaseAddress + 30]);
                        LOGO.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[BaseAddress + 28], Data[BaseAddress + 29], Data[BaseAddress + 30]));
                        FindColorPoint(Data[BaseAddress + 28], Data[BaseAddress + 29], Data[BaseAddress + 30]);
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 55]) + string.Format("{0:X2}", Data[BaseAddress + 56]) + string.Format("{0:X2}", Data[BaseAddress + 57]);
                        Wheel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[BaseAddress + 55], Data[BaseAddress + 56], Data[BaseAddress + 57]));
                        FindColorPoint(Data[BaseAddress + 55], Data[BaseAddress + 56], Data[BaseAddress + 57]);
                    }
                }
                else if (R.Name == "C2")
                {
                    if (LOGOB.IsChecked.Value == true)
                    {
                        // Same steps as C1 for slot 2, at bytes 31 to 33 for the logo or 58 to 60
                        // for the wheel.
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 31]) + string.Format("{0:X2}", Data[BaseAddress + 32]) + string.Format("{0:X2}", Data[BaseAddress + 33]);
                        LOGO.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[BaseAddress + 31], Data[BaseAddress + 32], Data[BaseAddress + 33]));
                        FindColorPoint(Data[BaseAddress + 31], Data[BaseAddress + 32], Data[BaseAddress + 33]);
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 58]) + string.Format("{0:X2}", Data[BaseAddress + 59]) + string.Format("{0:X2}", Data[BaseAddress + 60]);
                        Wheel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[BaseAddress + 58], Data[BaseAddress + 59], Data[BaseAddress + 60]));
                        FindColorPoint(Data[BaseAddress + 58], Data[BaseAddress + 59], Data[BaseAddress + 60]);
                    }
                }
                else if (R.Name == "C3")
                {
                    if (LOGOB.IsChecked.Value == true)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 34]) + string.Format("{0:X2}", Data[BaseAddress + 35]) + string.Format("{0:X2}", Data[BaseAddress + 36]);
                        LOGO.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[BaseAddress + 34], Data[BaseAddress + 35], Data[BaseAddress + 36]));
                        FindColorPoint(Data[BaseAddress + 34], Data[BaseAddress + 35], Data[BaseAddress + 36]);
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 61]) + string.Format("{0:X2}", Data[BaseAddress + 62]) + string.Format("{0:X2}", Data[BaseAddress + 63]);
                        Wheel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[BaseAddress + 61], Data[BaseAddress + 62], Data[BaseAddress + 63]));
                        FindColorPoint(Data[BaseAddress + 61], Data[BaseAddress + 62], Data[BaseAddress + 63]);
                    }
                }
                else if (R.Name == "C4")
                {
                    if (LOGOB.IsChecked.Value == true)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 37]) + string.Format("{0:X2}", Data[BaseAddress + 38]) + string.Format("{0:X2}", Data[BaseAddress + 39]);
                        LOGO.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[BaseAddress + 37], Data[BaseAddress + 38], Data[BaseAddress + 39]));
                        FindColorPoint(Data[BaseAddress + 37], Data[BaseAddress + 38], Data[BaseAddress + 39]);
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 64]) + string.Format("{0:X2}", Data[BaseAddress + 65]) + string.Format("{0:X2}", Data[BaseAddress + 66]);
                        Wheel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[BaseAddress + 64], Data[BaseAddress + 65], Data[BaseAddress + 66]));
                        FindColorPoint(Data[BaseAddress + 64], Data[BaseAddress + 65], Data[BaseAddress + 66]);
                    }
                }
                else if (R.Name == "C5")
                {
                    if (LOGOB.IsChecked.Value == true)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 40]) + string.Format("{0:X2}", Data[BaseAddress + 41]) + string.Format("{0:X2}", Data[BaseAddress + 42]);
                        LOGO.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[BaseAddress + 40], Data[BaseAddress + 41], Data[BaseAddress + 42]));
                        FindColorPoint(Data[BaseAddress + 40], Data[BaseAddress + 41], Data[BaseAddress + 42]);
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 67]) + string.Format("{0:X2}", Data[BaseAddress + 68]) + string.Format("{0:X2}", Data[BaseAddress + 69]);
                        Wheel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[BaseAddress + 67], Data[BaseAddress + 68], Data[BaseAddress + 69]));
                        FindColorPoint(Data[BaseAddress + 67], Data[BaseAddress + 68], Data[BaseAddress + 69]);
                    }
                }
                else if (R.Name == "C6")
                {
                    if (LOGOB.IsChecked.Value == true)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 43]) + string.Format("{0:X2}", Data[BaseAddress + 44]) + string.Format("{0:X2}", Data[BaseAddress + 45]);
                        LOGO.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[BaseAddress + 43], Data[BaseAddress + 44], Data[BaseAddress + 45]));
                        FindColorPoint(Data[BaseAddress + 43], Data[BaseAddress + 44], Data[BaseAddress + 45]);
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 70]) + string.Format("{0:X2}", Data[BaseAddress + 71]) + string.Format("{0:X2}", Data[BaseAddress + 72]);
                        Wheel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[BaseAddress + 70], Data[BaseAddress + 71], Data[BaseAddress + 72]));
                        FindColorPoint(Data[BaseAddress + 70], Data[BaseAddress + 71], Data[BaseAddress + 72]);
                    }
                }
                else if (R.Name == "C7")
                {
                    if (LOGOB.IsChecked.Value == true)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 46]) + string.Format("{0:X2}", Data[BaseAddress + 47]) + string.Format("{0:X2}", Data[BaseAddress + 48]);
                        LOGO.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[BaseAddress + 46], Data[BaseAddress + 47], Data[BaseAddress + 48]));
                        FindColorPoint(Data[BaseAddress + 46], Data[BaseAddress + 47], Data[BaseAddress + 48]);
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 73]) + string.Format("{0:X2}", Data[BaseAddress + 74]) + string.Format("{0:X2}", Data[BaseAddress + 75]);
                        Wheel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[BaseAddress + 73], Data[BaseAddress + 74], Data[BaseAddress + 75]));
                        FindColorPoint(Data[BaseAddress + 73], Data[BaseAddress + 74], Data[BaseAddress + 75]);
                    }
                }
                else if (R.Name == "C8")
                {
                    if (LOGOB.IsChecked.Value == true)
                    {
                        // Slot 8 reads 49 to 51 or 76 to 78, the end of each zone's colour table.
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 49]) + string.Format("{0:X2}", Data[BaseAddress + 50]) + string.Format("{0:X2}", Data[BaseAddress + 51]);
                        LOGO.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[BaseAddress + 49], Data[BaseAddress + 50], Data[BaseAddress + 51]));
                        FindColorPoint(Data[BaseAddress + 49], Data[BaseAddress + 50], Data[BaseAddress + 51]);
                    }
                    else if (WheelB.IsChecked.Value == true)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 76]) + string.Format("{0:X2}", Data[BaseAddress + 77]) + string.Format("{0:X2}", Data[BaseAddress + 78]);
                        Wheel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, Data[BaseAddress + 76], Data[BaseAddress + 77], Data[BaseAddress + 78]));
                        FindColorPoint(Data[BaseAddress + 76], Data[BaseAddress + 77], Data[BaseAddress + 78]);
                    }
                }

                // Every branch ends with this burst, including Default, Custom and the slot
                // buttons, even when no byte in Data changed.
                MainPage.Define.CommandDelay = 3;
                for (int i = 17; i < 73; i++)
                {
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)i, Data[i + BaseAddress] }, MainPage.Define.MouseDevice, 9);
                }
                MainPage.Define.CommandDelay = 10;

                OK.IsEnabled = true;
            }
            catch (SystemException)
            {

            }
        }
        /// <summary>
        /// Finds where a colour sits in the picker by rebuilding every candidate pixel for every
        /// hue. That is 217 hues times 168 by 168 cells, about 6.1 million evaluations, all on the
        /// UI thread. The formula and the truncating casts must stay the same as in
        /// slider_ValueChanged, or an exact RGB match is never found. The inner break only leaves
        /// the current hue. The outer loop keeps going, so when several hues produce the same RGB,
        /// the last one wins. When nothing matches, colorx, lx and ly stay 0.
        /// </summary>
        void FindColorPoint(byte RR, byte RG, byte RB)
        {
            int lx = 0, ly = 0, colorx = 0;
            byte Cr, Cg, Cb;
            // j walks the cached hues in colorarray, the same values slider_ValueChanged reads
            // from the resource for slider value j.
            for (int j = 0; j < 217; j++)
            {
                // This local OK is a flag, not the button. Inside this method it hides the OK
                // control. Once it is set, the remaining rows of the current hue are skipped.
                bool OK = false;

                // The hue channels come from the cache filled in the constructor, so the search
                // reads no pixels from the resource.
                double R = (double)colorarray[j * 3];
                double G = (double)colorarray[1 + j * 3];
                double B = (double)colorarray[2 + j * 3];

                double BR = 255;
                double BG = 255;
                double BB = 255;

                for (int i = 0; i < 168; i++)
                {
                    if (OK == false)
                    {
                        // Grey level for row i: 255 at i = 0, falling to 0 at i = 167. For i = 84
                        // it is 255 * 83 / 167 ≈ 126.7.
                        BR = 255 * ((167.0 - i) / 167);
                        BG = 255 * ((167.0 - i) / 167);
                        BB = 255 * ((167.0 - i) / 167);

                        for (int k = 0; k < 168; k++)
                        {
                            // This is the same shading the picker bitmap uses. Row i darkens by
                            // (167 - i) / 167, and column k blends from that grey toward the
                            // darkened hue. Example: hue (255, 0, 0), i = 0, k = 83 gives G = 255
                            // - 255 / 167 * 83 ≈ 128.3, cast to 128.
                            Cr = (byte)(BR - (BR - R * (167.0 - i) / 167) / 167.0 * k);
                            Cg = (byte)(BG - (BG - G * (167.0 - i) / 167) / 167.0 * k);
                            Cb = (byte)(BB - (BB - B * (167.0 - i) / 167) / 167.0 * k);
                            // Only an exact match on all three channels counts. A colour typed by
                            // hand that the square cannot produce leaves all three results at 0.
                            if (Cr == RR && Cg == RG && Cb == RB)
                            {
                                OK = true;
                                colorx = j;
                                // Turns the loop indices back into bitmap coordinates, because
                                // slider_ValueChanged writes pixel (167 - k, 167 - i).
                                lx = 167 - k;
                                ly = 167 - i;
                                break;
                            }
                        }
                    }
                }
            }

            // Assigning slider.Value raises slider_ValueChanged, which redraws the square; RGBText
            // is kept as it was and no colour is stored. The comparison skips that work when the
            // hue has not moved.
            if (slider.Value != colorx)
            {
                string KeepText = RGBText.Text;
                RGBText.TextChanged -= new TextChangedEventHandler(RGBText_TextChanged);
                slider.Value = colorx;
                RGBText.Text = KeepText;
                RGBText.TextChanged += new TextChangedEventHandler(RGBText_TextChanged);
            }

            // The pulse layout moves ColorSelect from a top margin of 87 down to 137. The marker's
            // vertical base is therefore 50 pixels lower outside static mode: 305 instead of 255.
            if (StaticR.IsChecked.Value == true)
            {
                // Example: lx = 100 and ly = 50 in static mode give a marker margin of (81, 205).
                Circle.Margin = new Thickness(181 - lx, 255 - ly, 0, 0);
            }
            else
            {
                Circle.Margin = new Thickness(181 - lx, 305 - ly, 0, 0);
            }
        }

        /// <summary>
        /// Redraws the 168 by 168 square for the hue at slider.Value, which is one of the 217
        /// samples from row 2 of the colorbar resource. The bottom row (i = 0) is full brightness
        /// and the top row is black. The right edge (k = 0) is white or grey, and the left edge is
        /// the pure hue. Example for hue (0, 0, 255): pixel (0, 167) is (0, 0, 255), pixel (167,
        /// 167) is (255, 255, 255), and row 0 is all black.
        /// </summary>
        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            int rr, rg, rb;

            // The cast truncates slider.Value, so a value of 12.7 reads column 12. The column is
            // expected to lie within 0 to 216, the width cached in the constructor.
            rr = PritaTix.Properties.Resources.colorbar.GetPixel((int)(slider.Value), 2).R;
            rg = PritaTix.Properties.Resources.colorbar.GetPixel((int)(slider.Value), 2).G;
            rb = PritaTix.Properties.Resources.colorbar.GetPixel((int)(slider.Value), 2).B;

            double br = 255, bg = 255, bb = 255;

            for (int i = 0; i < 168; i++)
            {
                // Reset to 255 for every row before scaling, so the darkening does not compound
                // from one row to the next.
                br = 255;
                bg = 255;
                bb = 255;

                br = br * ((167.0 - i) / 167);
                bg = bg * ((167.0 - i) / 167);
                bb = bb * ((167.0 - i) / 167);

                for (int k = 0; k < 168; k++)
                {
                    // The (int) casts truncate exactly as the (byte) casts in FindColorPoint do
                    // for values 0 to 255, which is what lets the search reproduce these pixels.
                    ColorBitmap1.SetPixel(167 - k, 167 - i, System.Drawing.Color.FromArgb(255, (int)(br - (br - rr * (167.0 - i) / 167) / 167.0 * k), (int)(bg - (bg - rg * (167.0 - i) / 167) / 167.0 * k), (int)(bb - (bb - rb * (167.0 - i) / 167) / 167.0 * k)));
                }
            }
            // A new ImageBrush is built for each redraw and replaces colorbg's background.
            ImageBrush A = new ImageBrush();

            // GetHbitmap produces a GDI bitmap from the 168 by 168 picture. The handle is used to
            // build the WPF image source and is then freed.
            IntPtr HBitmap = ColorBitmap1.GetHbitmap();
            A.ImageSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(HBitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            DeleteObject(HBitmap);
            colorbg.Background = A;
            A = null;
            // Writing RGBText raises RGBText_TextChanged. That handler fills the R, G and B fields
            // and calls PathColor, so a hue change also stores the pure hue in the current slot.
            RGBText.Text = string.Format("{0:X2}", (int)rr) + string.Format("{0:X2}", (int)rg) + string.Format("{0:X2}", (int)rb);
        }
        private void colorbg_MouseMove(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// Hides the marker while the button is down. Releasing the button or leaving the square
        /// shows it again.
        /// </summary>
        private void colorbg_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Circle.Visibility = System.Windows.Visibility.Hidden;
        }
        /// <summary>
        /// Picks the clicked pixel. Negative positions are moved to 0 before GetPixel.
        /// </summary>
        private void colorbg_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Point MousePoint = Mouse.GetPosition(this.colorbg);
            if (MousePoint.X < 0)
                MousePoint.X = 0;
            if (MousePoint.Y < 0)
                MousePoint.Y = 0;
            if (MousePoint.X >= 217)
                MousePoint.X = 217;
            if (MousePoint.Y >= 218)
                MousePoint.Y = 217;

            // Writing RGBText runs RGBText_TextChanged and PathColor before the burst below, so
            // the bytes sent already hold the new colour.
            RGBText.Text = string.Format("{0:X2}", ColorBitmap1.GetPixel((int)(MousePoint.X), (int)MousePoint.Y).R) + string.Format("{0:X2}", ColorBitmap1.GetPixel((int)(MousePoint.X), (int)MousePoint.Y).G) + string.Format("{0:X2}", ColorBitmap1.GetPixel((int)(MousePoint.X), (int)MousePoint.Y).B);
            if (StaticR.IsChecked.Value == true)
            {
                // Uses the same vertical bases as FindColorPoint: 255 for static, 305 for the
                // pulse layout.
                Circle.Margin = new Thickness(181 - MousePoint.X, 255 - MousePoint.Y, 0, 0);
            }
            else
            {
                Circle.Margin = new Thickness(181 - MousePoint.X, 305 - MousePoint.Y, 0, 0);
            }
            // Shown again here, pairing with the hide on button down.
            Circle.Visibility = System.Windows.Visibility.Visible;

            MainPage.Define.CommandDelay = 3;
            for (int i = 17; i < 73; i++)
            {
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)i, Data[i + BaseAddress] }, MainPage.Define.MouseDevice, 9);
            }
            MainPage.Define.CommandDelay = 10;
        }
        /// <summary>
        /// Leaving the square shows the marker even if the button is still held. A press that
        /// started in the square and ends outside it does not leave the marker hidden.
        /// </summary>
        private void colorbg_MouseLeave(object sender, MouseEventArgs e)
        {
            Circle.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Stores a colour in the slot that matches the mode and zone: static writes slot 1, and
        /// pulse writes the checked C1 to C8 slot. Off and spectrum store nothing; only the preview
        /// and pulse bar change.
        /// </summary>
        void PathColor(byte R, byte G, byte B)
        {
            // In static mode the colour always goes to slot 1, whichever slot button is checked.
            if (StaticR.IsChecked.Value == true)
            {
                if (LOGOB.IsChecked.Value == true)
                {
                    Data[BaseAddress + 28] = R;
                    Data[BaseAddress + 29] = G;
                    Data[BaseAddress + 30] = B;
                }
                else if (WheelB.IsChecked.Value == true)
                {
                    Data[BaseAddress + 55] = R;
                    Data[BaseAddress + 56] = G;
                    Data[BaseAddress + 57] = B;
                }
            }
            else if (PulseR.IsChecked.Value == true)
            {

                if (LOGOB.IsChecked.Value == true)
                {
                    // In pulse mode the slot is the first checked C button. With none checked, the
                    // colour reaches only the preview and the bar.
                    if (C1.IsChecked.Value == true)
                    {
                        Data[28 + BaseAddress] = R;
                        Data[29 + BaseAddress] = G;
                        Data[30 + BaseAddress] = B;
                    }
                    else if (C2.IsChecked.Value == true)
                    {
                        Data[31 + BaseAddress] = R;
                        Data[32 + BaseAddress] = G;
                        Data[33 + BaseAddress] = B;
                    }
                    else if (C3.IsChecked.Value == true)
                    {
                        Data[34 + BaseAddress] = R;
                        Data[35 + BaseAddress] = G;
                        Data[36 + BaseAddress] = B;
                    }
                    else if (C4.IsChecked.Value == true)
                    {
                        Data[37 + BaseAddress] = R;
                        Data[38 + BaseAddress] = G;
                        Data[39 + BaseAddress] = B;
                    }
                    else if (C5.IsChecked.Value == true)
                    {
                        Data[40 + BaseAddress] = R;
                        Data[41 + BaseAddress] = G;
                        Data[42 + BaseAddress] = B;
                    }
                    else if (C6.IsChecked.Value == true)
                    {
                        Data[43 + BaseAddress] = R;
                        Data[44 + BaseAddress] = G;
                        Data[45 + BaseAddress] = B;
                    }
                    else if (C7.IsChecked.Value == true)
                    {
                        Data[46 + BaseAddress] = R;
                        Data[47 + BaseAddress] = G;
                        Data[48 + BaseAddress] = B;
                    }
                    else if (C8.IsChecked.Value == true)
                    {
                        Data[49 + BaseAddress] = R;
                        Data[50 + BaseAddress] = G;
                        Data[51 + BaseAddress] = B;
                    }
                }
                else if (WheelB.IsChecked.Value == true)
                {
                    if (C1.IsChecked.Value == true)
                    {
                        Data[55 + BaseAddress] = R;
                        Data[56 + BaseAddress] = G;
                        Data[57 + BaseAddress] = B;
                    }
                    else if (C2.IsChecked.Value == true)
                    {
                        Data[58 + BaseAddress] = R;
                        Data[59 + BaseAddress] = G;
                        Data[60 + BaseAddress] = B;
                    }
                    else if (C3.IsChecked.Value == true)
                    {
                        Data[61 + BaseAddress] = R;
                        Data[62 + BaseAddress] = G;
                        Data[63 + BaseAddress] = B;
                    }
                    else if (C4.IsChecked.Value == true)
                    {
                        Data[64 + BaseAddress] = R;
                        Data[65 + BaseAddress] = G;
                        Data[66 + BaseAddress] = B;
                    }
                    else if (C5.IsChecked.Value == true)
                    {
                        Data[67 + BaseAddress] = R;
                        Data[68 + BaseAddress] = G;
                        Data[69 + BaseAddress] = B;
                    }
                    else if (C6.IsChecked.Value == true)
                    {
                        Data[70 + BaseAddress] = R;
                        Data[71 + BaseAddress] = G;
                        Data[72 + BaseAddress] = B;
                    }
                    else if (C7.IsChecked.Value == true)
                    {
                        Data[73 + BaseAddress] = R;
                        Data[74 + BaseAddress] = G;
                        Data[75 + BaseAddress] = B;
                    }
                    else if (C8.IsChecked.Value == true)
                    {
                        Data[76 + BaseAddress] = R;
                        Data[77 + BaseAddress] = G;
                        Data[78 + BaseAddress] = B;
                    }
                }
            }


            // The preview area and the zone button take the new colour in every mode, Off
            // included.
            if (LOGOB.IsChecked.Value == true)
            {
                LOGO.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, R, G, B));
                LOGOB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, R, G, B));
                // The bar is redrawn even outside pulse mode, where it is hidden.
                ShowCustomPulse(27);
            }
            else if (WheelB.IsChecked.Value == true)
            {
                Wheel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, R, G, B));
                WheelB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, R, G, B));
                ShowCustomPulse(54);
            }
            OK.IsEnabled = true;
        }
        /// <summary>
        /// Hex field handler, also reached from the slider, the picker and slot selection.
        /// Assigning T.Text inside this handler re-raises it when the filter removed characters, so
        /// the inner call works on clean text. Short input gives 0 for missing channels: "FF80"
        /// becomes 255, 128, 0, and "F" becomes 0, 0, 0. A failure outside the per-channel parsing
        /// resets the field to "000000".
        /// </summary>
        private void RGBText_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox T = (TextBox)sender;

            try
            {
                // Keeps only hex digits. Example: "#ff-80" becomes "ff80". When characters were
                // removed, the assignment re-raises this handler on the clean text before this
                // pass goes on.
                T.Text = new System.Text.RegularExpressions.Regex("[^A-Fa-f0-9]").Replace(T.Text, "");
                // Detaches the decimal-field handlers while they are filled. Otherwise each write
                // would run RText_TextChanged, which rewrites RGBText and re-enters this method.
                RText.TextChanged -= new TextChangedEventHandler(RText_TextChanged);
                GText.TextChanged -= new TextChangedEventHandler(RText_TextChanged);
                BText.TextChanged -= new TextChangedEventHandler(RText_TextChanged);

                try
                {
                    // Substring throws when the text is shorter than the slice, and the catch
                    // turns that channel into 0. Characters past the sixth are ignored: "A1B2C3D4"
                    // gives A1, B2 and C3.
                    RText.Text = Convert.ToByte(T.Text.Substring(0, 2), 16).ToString();
                }
                catch (Exception)
                {
                    RText.Text = "0";
                }

                try
                {
                    GText.Text = Convert.ToByte(T.Text.Substring(2, 2), 16).ToString();
                }
                catch (Exception)
                {
                    GText.Text = "0";
                }
                try
                {
                    BText.Text = Convert.ToByte(T.Text.Substring(4, 2), 16).ToString();
                }
                catch (Exception)
                {
                    BText.Text = "0";
                }
                // The handlers are reattached before PathColor, so typing in the decimal fields
                // works again. PathColor does not write those fields.
                RText.TextChanged += new TextChangedEventHandler(RText_TextChanged);
                GText.TextChanged += new TextChangedEventHandler(RText_TextChanged);
                BText.TextChanged += new TextChangedEventHandler(RText_TextChanged);


                // The three fields were just filled from byte values or "0", so this parse
                // succeeds.
                PathColor(Convert.ToByte(RText.Text), Convert.ToByte(GText.Text), Convert.ToByte(BText.Text));
            }
            catch (Exception)
            {
                T.Text = "000000";
            }
        }
        /// <summary>
        /// Decimal R, G and B fields, handled only while the window is active. Non-digits are
        /// stripped. A value that is empty or above 255 fails Convert.ToByte, and the field resets
        /// to "0"; for example "300" becomes "0".
        /// </summary>
        private void RText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.IsActive == true)
            {
                TextBox T = (TextBox)sender;
                try
                {
                    // Keeps only digits. Example: "12a" becomes "12". The assignment re-raises
                    // this handler with the clean text before the rest of this pass runs.
                    T.Text = new System.Text.RegularExpressions.Regex("[^0-9]").Replace(T.Text, "");

                    // All three fields are parsed, not only the sender. One field that does not
                    // parse blocks the colour update until it is corrected.
                    PathColor(Convert.ToByte(RText.Text), Convert.ToByte(GText.Text), Convert.ToByte(BText.Text));
                    // Writing RGBText re-enters RGBText_TextChanged, which refills these fields
                    // with their handlers detached.
                    RGBText.Text = string.Format("{0:X2}", Convert.ToByte(RText.Text)) + string.Format("{0:X2}", Convert.ToByte(GText.Text)) + string.Format("{0:X2}", Convert.ToByte(BText.Text));
                }
                catch (Exception)
                {
                    // Resetting to "0" re-raises this handler, which tries the colour again with
                    // this channel at 0.
                    T.Text = "0";
                }

                // Runs after the try on both paths, so the hex field is rebuilt from whatever the
                // decimal fields hold at that point.
                RGBText.Text = string.Format("{0:X2}", Convert.ToByte(RText.Text)) + string.Format("{0:X2}", Convert.ToByte(GText.Text)) + string.Format("{0:X2}", Convert.ToByte(BText.Text));
            }
        }
        /// <summary>
        /// Keeps digits only. OK converts the text to the stored 512 ms count when pressed.
        /// </summary>
        private void STime_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox T = (TextBox)sender;
            try
            {
                // When characters were removed, the assignment raises this handler again with
                // digits only, and that pass leaves the text unchanged.
                T.Text = new System.Text.RegularExpressions.Regex("[^0-9]").Replace(T.Text, "");
            }
            catch (Exception)
            {
                T.Text = "1";
            }
            // Any change to the field enables OK, even one whose characters were stripped out.
            OK.IsEnabled = true;
        }
        #region WheelB_LOGOB

        /// <summary>
        /// Hover highlight for the wheel's link image. While WheelB is checked the image stays in
        /// place, so entering and leaving do nothing.
        /// </summary>
        private void WheelB_MouseEnter(object sender, MouseEventArgs e)
        {
            // IsChecked is a nullable bool, so != true also covers null as well as false.
            if (WheelB.IsChecked != true)
            {
                MainPage.LabelSet.BackGround(LinkI, new Uri("pack://application:,,,/Resources/L10MAIR/LightWheelLine.png", UriKind.Absolute), Color1);
            }
        }
        private void WheelB_MouseLeave(object sender, MouseEventArgs e)
        {
            if (WheelB.IsChecked != true)
            {
                // Clearing the background removes the hover image.
                LinkI.Background = null;
            }
        }

        private void LOGOB_MouseEnter(object sender, MouseEventArgs e)
        {
            if (LOGOB.IsChecked != true)
            {
                // The logo zone uses its own link image on LinkII, while the wheel uses LinkI.
                MainPage.LabelSet.BackGround(LinkII, new Uri("pack://application:,,,/Resources/VENTUS R/VentusR-Light-Lin2.png", UriKind.Absolute), Color1);
            }
        }

        private void LOGOB_MouseLeave(object sender, MouseEventArgs e)
        {
            if (LOGOB.IsChecked != true)
            {
                LinkII.Background = null;
            }
        }
        /// <summary>
        /// Runs only while the window is active, so LOGOB's IsChecked="True" in the XAML does not
        /// trigger a load at construction. Loads the chosen zone's settings into the shared
        /// controls.
        /// </summary>
        private void LOGOB_Checked(object sender, RoutedEventArgs e)
        {
            if (this.IsActive == true)
            {
                RadioButton R = (RadioButton)sender;
                // WheelB and LOGOB share this handler. Losing the check is handled in
                // LOGOB_Unchecked.
                if (R.Name == "WheelB")
                {
                    // Mode 4 formats as "04" and only the second hex digit is compared, so any
                    // mode whose low digit is 4 takes the image branch.
                    if (string.Format("{0:X2}", Data[BaseAddress + 52]).Substring(1, 1) == "4")
                    {
                        MainPage.LabelSet.BackGround(WheelB, new Uri("pack://application:,,,/Resources/WL10M/ill.png", UriKind.Absolute));
                    }
                    else
                    {
                        // In other modes the radio button shows the wheel's first colour.
                        WheelB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(Data[BaseAddress + 55], Data[BaseAddress + 56], Data[BaseAddress + 57]));
                    }
                    // The link image marks the checked zone until LOGOB_Unchecked clears it.
                    MainPage.LabelSet.BackGround(LinkI, new Uri("pack://application:,,,/Resources/L10MAIR/LightWheelLine.png", UriKind.Absolute), Color1);
                    // initWheel loads the wheel's bytes into the shared controls. Any mode button
                    // it newly checks raises LinkB_Checked, which sends the full burst.
                    initWheel();
                }
                else if (R.Name == "LOGOB")
                {
                    // The same hex-digit test on byte 25. Values 4, 20 (0x14) and 36 (0x24) all
                    // show the image.
                    if (string.Format("{0:X2}", Data[BaseAddress + 25]).Substring(1, 1) == "4")
                    {
                        MainPage.LabelSet.BackGround(LOGOB, new Uri("pack://application:,,,/Resources/WL10M/ill.png", UriKind.Absolute));
                    }
                    else
                    {
                        // FromRgb gives an opaque brush of slot 1's colour.
                        LOGOB.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(Data[BaseAddress + 28], Data[BaseAddress + 29], Data[BaseAddress + 30]));
                    }
                    MainPage.LabelSet.BackGround(LinkII, new Uri("pack://application:,,,/Resources/VENTUS R/VentusR-Light-Lin2.png", UriKind.Absolute), Color1);
                    initLogo();
                }
            }
        }
        /// <summary>
        /// Clears the link image of the zone button that lost its check.
        /// </summary>
        private void LOGOB_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.IsActive == true)
            {
                RadioButton R = (RadioButton)sender;
                if (R.Name == "WheelB")
                {
                    LinkI.Background = null;
                }
                else if (R.Name == "LOGOB")
                {
                    LinkII.Background = null;
                }
            }
        }
        #endregion

        /// <summary>
        /// Stops the preview timer so ticks do not keep redrawing a closed window.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ShowLEDMode.Stop();
        }

        /// <summary>
        /// The window handle is available by the time Loaded fires, so the hook is added here. OK
        /// starts disabled, and the edit handlers enable it.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            IntPtr Handle = new WindowInteropHelper(this).Handle;
            HwndSource.FromHwnd(Handle).AddHook(new HwndSourceHook(WndProc));
            // Disabling OK here undoes the enabling done by handlers that ran during construction.
            // From this point only user edits can enable it.
            OK.IsEnabled = false;
            // Starting the timer last means the first tick finds Data already filled by the
            // constructor.
            ShowLEDMode.Start();
        }
    }
}
