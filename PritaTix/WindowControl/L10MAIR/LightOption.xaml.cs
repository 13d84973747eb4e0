/*
 * Edits the lighting part of one device profile held in a byte array and previews each change on
 * the device while the dialog is open. The constructor copies the profile into Data and fills the
 * controls. The editing handlers rewrite bytes of Data at BaseAddress, which is 256 times the
 * current profile index, and resend a range of those bytes through MainPage.Functions.SetFeature.
 * Three zones each own a 27-byte group starting at offsets 19, 46 and 73: mode, brightness, colour
 * count, then eight RGB slots. OK stores Data into EEPROM.EEPROMAddress.ProfileData and resends
 * it, while CANCEL resends the stored bytes instead. A DispatcherTimer animates the on-screen
 * previews, and a hue strip with a 168 by 168 shade square forms the colour picker.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Bitmap = System.Drawing.Bitmap;
using Color = System.Windows.Media.Color;

namespace PritaTix.WindowControl.L10MAIR
{
	/// <summary>
	/// LightOption.xaml 的互動邏輯
	/// </summary>
	public partial class LightOption
	{
		/// <summary>
		/// Profile must extend at least 160 bytes past BaseAddress, because OK sends offsets 0
		/// through 159 of the block from Data and CANCEL reads the same span from
		/// EEPROM.EEPROMAddress.ProfileData.
		/// </summary>
		public LightOption(byte[] Profile)
		{
			InitializeComponent();
			// The tick handler is attached here, but the timer is started only in Window_Loaded
			// and stopped in Window_Closing. Its interval is set in SpeedSlider_ValueChanged at 4
			// ms per speed step.
			ShowLEDMode.Tick += ShowLEDMode_Tick;
			// Samples pixel row 2 of the colorbar resource, columns 0 through 216, into colorarray
			// as 217 RGB triples, so the resource must be at least 217 pixels wide. This loop must
			// finish before initData runs, because initData reaches FindColorPoint through
			// initLogo and that search reads colorarray.
			for (int i = 0; i < 217; i++)
			{
				// Triple i lives at colorarray[3i], [3i+1] and [3i+2]. Hue 100, for example,
				// occupies indices 300, 301 and 302.
				colorarray[i * 3] = Properties.Resources.colorbar.GetPixel(i, 2).R;
                colorarray[1 + i * 3] = Properties.Resources.colorbar.GetPixel(i, 2).G;
                colorarray[2 + i * 3] = Properties.Resources.colorbar.GetPixel(i, 2).B;
            }
			// Runs before initData, so the profile values that initData writes into the controls
			// are applied after this shared pass over the grid.
			PathUIString();
			initData(Profile);
		}

        /// <summary>
        /// Hands the direct children of MainG to MainPage.Functions.PathUIString. Only the
        /// top-level Children collection is passed; nested elements are reached only if that
        /// routine walks them itself.
        /// </summary>
        private void PathUIString()
        {
            MainPage.Functions.PathUIString(MainG.Children);
        }

        /// <summary>
        /// Last pointer position relative to the window. Window_MouseMove updates it, and
        /// Window_MouseLeftButtonDown reads it to decide whether a press starts a drag.
        /// </summary>
        private Point WindowMouseXY = new Point(0, 0);
		/// <summary>
		/// White brush passed with the button and link-line images to MainPage.LabelSet.BackGround.
		/// </summary>
		private SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));

        /// <summary>
        /// Start of the current profile's block inside Data; profile 2, for example, starts at
        /// offset 512. initData recomputes it, so a reload uses the profile index current at that
        /// moment.
        /// </summary>
        int BaseAddress = 256 * MainPage.Define.NowProfile;

        /// <summary>
        /// Shade square for the hue picked on slider. slider_ValueChanged repaints it, and the
        /// colorbg mouse handlers read pixels back from it to get the chosen colour.
        /// </summary>
        private Bitmap ColorBitmap1 = new Bitmap(168,168);
        /// <summary>
        /// Holds 217 hue samples as consecutive R, G and B bytes (217 × 3 = 651). It is filled once
        /// in the constructor and read by FindColorPoint and slider_ValueChanged.
        /// </summary>
        byte[] colorarray = new byte[651];

        /// <summary>
        /// Frees the GDI bitmap handle that Bitmap.GetHbitmap returns in slider_ValueChanged; the
        /// caller owns that handle and must delete it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

		/// <summary>
		/// Runs ShowLEDMode_Tick on the dispatcher (UI) thread, so the tick may set control
		/// backgrounds directly without marshalling.
		/// </summary>
		private DispatcherTimer ShowLEDMode = new DispatcherTimer();

        /// <summary>
        /// Working copy of the whole profile array. Every edit lands here first and reaches
        /// EEPROM.EEPROMAddress.ProfileData only when OK is pressed.
        /// </summary>
        private byte[] Data;
        /// <summary>
        /// Second copy of the incoming profile, filled by initData alongside Data.
        /// </summary>
        private byte[] RawData;
        /// <summary>
        /// Direction of the preview ramp: true while LEDCount climbs toward 62, false while it
        /// falls back to 0.
        /// </summary>
        private bool LedReverse = true;
        /// <summary>
        /// LEDCount is the ramp position 0..62 shared by every zone's Pulse and Spectrum preview.
        /// LEDLoop is the Spectrum phase, 0..5.
        /// </summary>
        private byte LEDCount = 0, LEDLoop = 0;
        /// <summary>
        /// Together with the 31 in the tick formulas this sets the ramp length: timebase × 31 = 62
        /// steps. LEDCount / timebase / 31 maps 0..62 onto a brightness factor from 0 to 1.
        /// </summary>
        private const double timebase = 2f ;

        /// <summary>
        /// Repaints the three zone previews for one animation frame, then moves the ramp on by one
        /// step. Each zone's mode byte picks the look: 0 is black, 1 is the first stored colour, 2
        /// is that colour scaled by LEDCount / 62, and 4 is a hue sweep driven by LEDLoop. Any
        /// other mode value leaves that preview as it was. All zones read the same LEDCount and
        /// LEDLoop, so pulsing and spectrum zones stay in step.
        /// </summary>
        private void ShowLEDMode_Tick(object sender, EventArgs e)
        {
            // Offset 19 is the LOGO mode byte; LOGO's first colour slot is at 22..24.
            switch (Data[BaseAddress + 19])
            {
                // Mode 0 paints both the LOGO preview and the LOGOB radio black on every frame.
                case 0x00://LED off
                    LOGO.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    LOGOB.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    break;
                case 0x01://static
                    // Static shows slot 1 (22..24) unchanged, repainted each frame.
                    LOGO.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 22], Data[BaseAddress + 23], Data[BaseAddress + 24]));
                    LOGOB.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 22], Data[BaseAddress + 23], Data[BaseAddress + 24]));
                    break;
                case 0x02://Pulse
                    // Pulse with stored red 200 and LEDCount 31 gives the factor 31 / 2 / 31 =
                    // 0.5, so the channel shows 100. At LEDCount 62 the stored colour shows in
                    // full, and at 0 it is black.
                    LOGO.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(Data[BaseAddress + 22] * (double)(LEDCount / (double)timebase / 31f)), (byte)(Data[BaseAddress + 23] * (double)(LEDCount / (double)timebase / 31f)), (byte)(Data[BaseAddress + 24] * (double)(LEDCount / (double)timebase / 31f))));
                    LOGOB.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(Data[BaseAddress + 22] * (double)(LEDCount / (double)timebase / 31f)), (byte)(Data[BaseAddress + 23] * (double)(LEDCount / (double)timebase / 31f)), (byte)(Data[BaseAddress + 24] * (double)(LEDCount / (double)timebase / 31f))));
                    break;
                case 0x04://Spectrum
                    // Six phases walk the hue circle. From red it goes to magenta as blue rises,
                    // to blue as red falls, to cyan as green rises, to green as blue falls, to
                    // yellow as red rises, and back to red as green falls. Even phases pair with a
                    // climbing LEDCount and odd phases with a falling one, so one ramp value reads
                    // as a rising or a falling channel.
                    switch (LEDLoop)
                    {
                        case 0:
                            // Phase 0 holds red and lets blue follow LEDCount up, so 255,0,0 turns
                            // into 255,0,255.
                            LOGO.Background = new SolidColorBrush(Color.FromArgb(255, 255, 0, (byte)((255) * (double)(LEDCount / (double)timebase / 31f))));
                            LOGOB.Background = new SolidColorBrush(Color.FromArgb(255, 255, 0, (byte)((255) * (double)(LEDCount / (double)timebase / 31f))));
                            break;
                        case 1:
                            // Phase 1 holds blue while red follows the falling ramp, turning
                            // magenta into blue.
                            LOGO.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(255 * (double)(LEDCount / (double)timebase / 31f)), 0, 255));
                            LOGOB.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(255 * (double)(LEDCount / (double)timebase / 31f)), 0, 255));
                            break;
                        case 2:
                            // Phase 2 holds blue while green rises, turning blue into cyan.
                            LOGO.Background = new SolidColorBrush(Color.FromArgb(255, 0, (byte)(255 * (double)(LEDCount / (double)timebase / 31f)), 255));
                            LOGOB.Background = new SolidColorBrush(Color.FromArgb(255, 0, (byte)(255 * (double)(LEDCount / (double)timebase / 31f)), 255));
                            break;
                        case 3:
                            // Phase 3 holds green while blue follows the falling ramp, turning
                            // cyan into green.
                            LOGO.Background = new SolidColorBrush(Color.FromArgb(255, 0, 255, (byte)((255) * (double)(LEDCount / (double)timebase / 31f))));
                            LOGOB.Background = new SolidColorBrush(Color.FromArgb(255, 0, 255, (byte)((255) * (double)(LEDCount / (double)timebase / 31f))));
                            break;
                        case 4:
                            // Phase 4 holds green while red rises, turning green into yellow.
                            LOGO.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(255 * (double)(LEDCount / (double)timebase / 31f)), 255, 0));
                            LOGOB.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(255 * (double)(LEDCount / (double)timebase / 31f)), 255, 0));
                            break;
                        case 5:
                            // Phase 5 holds red while green falls, turning yellow back into red.
                            LOGO.Background = new SolidColorBrush(Color.FromArgb(255, 255, (byte)(255 * (double)(LEDCount / (double)timebase / 31f)), 0));
                            LOGOB.Background = new SolidColorBrush(Color.FromArgb(255, 255, (byte)(255 * (double)(LEDCount / (double)timebase / 31f)), 0));
                            break;
                    }
                    break;
            }
            // Offset 46 is the Wheel mode byte. The same four looks use Wheel's first colour slot
            // at 49..51.
            switch (Data[BaseAddress + 46])
            {
                case 0x00://LED off
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    WheelB.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    break;
                case 0x01://static
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 49], Data[BaseAddress + 50], Data[BaseAddress + 51]));
                    WheelB.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 49], Data[BaseAddress + 50], Data[BaseAddress + 51]));
                    break;
                case 0x02://Pulse
                    // Wheel pulse scales slot 49..51 by the same LEDCount / 62 factor as LOGO, so
                    // both zones brighten and dim together.
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(Data[BaseAddress + 49] * (double)(LEDCount / (double)timebase / 31f)), (byte)(Data[BaseAddress + 50] * (double)(LEDCount / (double)timebase / 31f)), (byte)(Data[BaseAddress + 51] * (double)(LEDCount / (double)timebase / 31f))));
                    WheelB.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(Data[BaseAddress + 49] * (double)(LEDCount / (double)timebase / 31f)), (byte)(Data[BaseAddress + 50] * (double)(LEDCount / (double)timebase / 31f)), (byte)(Data[BaseAddress + 51] * (double)(LEDCount / (double)timebase / 31f))));
                    break;
                case 0x04://Spectrum
                    // Same six-phase sweep as LOGO, so every zone in Spectrum mode shows the same
                    // colour on each frame.
                    switch (LEDLoop)
                    {
                        case 0:
                            Wheel.Background = new SolidColorBrush(Color.FromArgb(255, 255, 0, (byte)((255) * (double)(LEDCount / (double)timebase / 31f))));
                            WheelB.Background = new SolidColorBrush(Color.FromArgb(255, 255, 0, (byte)((255) * (double)(LEDCount / (double)timebase / 31f))));
                            break;
                        case 1:
                            Wheel.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(255 * (double)(LEDCount / (double)timebase / 31f)), 0, 255));
                            WheelB.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(255 * (double)(LEDCount / (double)timebase / 31f)), 0, 255));
                            break;
                        case 2:
                            Wheel.Background = new SolidColorBrush(Color.FromArgb(255, 0, (byte)(255 * (double)(LEDCount / (double)timebase / 31f)), 255));
                            WheelB.Background = new SolidColorBrush(Color.FromArgb(255, 0, (byte)(255 * (double)(LEDCount / (double)timebase / 31f)), 255));
                            break;
                        case 3:
                            Wheel.Background = new SolidColorBrush(Color.FromArgb(255, 0, 255, (byte)((255) * (double)(LEDCount / (double)timebase / 31f))));
                            WheelB.Background = new SolidColorBrush(Color.FromArgb(255, 0, 255, (byte)((255) * (double)(LEDCount / (double)timebase / 31f))));
                            break;
                        case 4:
                            Wheel.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(255 * (double)(LEDCount / (double)timebase / 31f)), 255, 0));
                            WheelB.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(255 * (double)(LEDCount / (double)timebase / 31f)), 255, 0));
                            break;
                        case 5:
                            Wheel.Background = new SolidColorBrush(Color.FromArgb(255, 255, (byte)(255 * (double)(LEDCount / (double)timebase / 31f)), 0));
                            WheelB.Background = new SolidColorBrush(Color.FromArgb(255, 255, (byte)(255 * (double)(LEDCount / (double)timebase / 31f)), 0));
                            break;
                    }
                    break;
            }
            // Offset 73 is the Left mode byte, with Left's first colour slot at 76..78.
            switch (Data[BaseAddress + 73])
            {
                case 0x00://LED off
                    Left.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    LeftB.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    break;
                case 0x01://static
                    Left.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 76], Data[BaseAddress + 77], Data[BaseAddress + 78]));
                    LeftB.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 76], Data[BaseAddress + 77], Data[BaseAddress + 78]));
                    break;
                case 0x02://Pulse
                    // Left pulse scales 76..78 by the shared factor; with LEDCount 0 every channel
                    // is 0.
                    Left.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(Data[BaseAddress + 76] * (double)(LEDCount / (double)timebase / 31f)), (byte)(Data[BaseAddress + 77] * (double)(LEDCount / (double)timebase / 31f)), (byte)(Data[BaseAddress + 78] * (double)(LEDCount / (double)timebase / 31f))));
                    LeftB.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(Data[BaseAddress + 76] * (double)(LEDCount / (double)timebase / 31f)), (byte)(Data[BaseAddress + 77] * (double)(LEDCount / (double)timebase / 31f)), (byte)(Data[BaseAddress + 78] * (double)(LEDCount / (double)timebase / 31f))));
                    break;
                case 0x04://Spectrum
                    // Left spectrum follows the same shared LEDLoop phase as the other zones.
                    switch (LEDLoop)
                    {
                        case 0:
                            Left.Background = new SolidColorBrush(Color.FromArgb(255, 255, 0, (byte)((255) * (double)(LEDCount / (double)timebase / 31f))));
                            LeftB.Background = new SolidColorBrush(Color.FromArgb(255, 255, 0, (byte)((255) * (double)(LEDCount / (double)timebase / 31f))));
                            break;
                        case 1:
                            Left.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(255 * (double)(LEDCount / (double)timebase / 31f)), 0, 255));
                            LeftB.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(255 * (double)(LEDCount / (double)timebase / 31f)), 0, 255));
                            break;
                        case 2:
                            Left.Background = new SolidColorBrush(Color.FromArgb(255, 0, (byte)(255 * (double)(LEDCount / (double)timebase / 31f)), 255));
                            LeftB.Background = new SolidColorBrush(Color.FromArgb(255, 0, (byte)(255 * (double)(LEDCount / (double)timebase / 31f)), 255));
                            break;
                        case 3:
                            Left.Background = new SolidColorBrush(Color.FromArgb(255, 0, 255, (byte)((255) * (double)(LEDCount / (double)timebase / 31f))));
                            LeftB.Background = new SolidColorBrush(Color.FromArgb(255, 0, 255, (byte)((255) * (double)(LEDCount / (double)timebase / 31f))));
                            break;
                        case 4:
                            Left.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(255 * (double)(LEDCount / (double)timebase / 31f)), 255, 0));
                            LeftB.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(255 * (double)(LEDCount / (double)timebase / 31f)), 255, 0));
                            break;
                        case 5:
                            Left.Background = new SolidColorBrush(Color.FromArgb(255, 255, (byte)(255 * (double)(LEDCount / (double)timebase / 31f)), 0));
                            LeftB.Background = new SolidColorBrush(Color.FromArgb(255, 255, (byte)(255 * (double)(LEDCount / (double)timebase / 31f)), 0));
                            break;
                    }
                    break;
            }
            // Phases change at the turning points of the ramp. A rising phase ends after the frame
            // drawn at 61, so the next frame, drawn at 62, already belongs to the falling phase. A
            // falling phase ends on the frame drawn at 0. Because phase 5 wraps to 0, one full
            // sweep of the hue circle takes three up-and-down ramps.
            switch (LEDLoop)
            {
                case 0:
                case 2:
                case 4:
                    // (int)(timebase * 31f) is 62. LEDCount still holds the value just drawn,
                    // because it is changed only after this switch.
                    if (LEDCount == (int)(timebase * 31f) - 1)
                    {
                        LEDLoop++;
                    }
                    break;
                case 1:
                case 3:
                    // Falling phases 1 and 3 move on when the frame just drawn was at the bottom,
                    // 0.
                    if (LEDCount == 0)
                    {
                        LEDLoop++;
                    }
                    break;
                case 5:
                    // Phase 5 wraps to 0 at the bottom of the ramp, closing the hue circle back at
                    // red.
                    if (LEDCount == 0)
                    {
                        LEDLoop = 0;
                    }
                    break;
            }
            // Ping-pong counter: it climbs from 0 to 62, flips direction, falls back to 0 and
            // flips again. With the timer at 20 ms (speed 5), one climb takes 62 ticks, about 1.24
            // s.
            if (LedReverse)
            {
                LEDCount++;
                // Reaching 62 flips the direction, and the frame at 62 is still drawn on the next
                // tick before the first decrement.
                if (LEDCount >= (int)(timebase * 31f))
                {
                    LedReverse = false;
                }
            }
            else
            {
                LEDCount--;
                // At 0 the counter turns upward again, and the next tick draws the frame at 0.
                if (LEDCount == 0)
                {
                    LedReverse = true;
                }
            }
        }

        /// <summary>
        /// Loads a profile array into the dialog. It copies the array, paints the Wheel and Left
        /// previews, selects LOGO's mode radio and loads LOGO's controls through initLogo, then
        /// fills the sleep-time box. It is called from the constructor and again from WndProc when
        /// a reload message arrives, so it resets every edited field by itself.
        /// </summary>
        private void initData(byte[] Profile)
        {
            // Recomputed so that a reload follows the profile index current at that moment rather
            // than the one at construction.
            BaseAddress = 256 * MainPage.Define.NowProfile;
            // Fresh arrays sized to the input. Profile must reach at least BaseAddress + 100 for
            // the reads below.
            Data = new byte[Profile.Length];
            RawData = new byte[Profile.Length];

            // Element-by-element copy, so later edits to Data never touch the caller's Profile
            // array.
            for (int i = 0; i < Data.Length; i++)
            {
                Data[i] = Profile[i];
                RawData[i] = Profile[i];
            }
            // In the Pulse case the Wheel preview gets the plain stored colour; ShowLEDMode_Tick
            // replaces it with the scaled colour on its next frame. Spectrum shows a fixed image
            // instead of a colour.
            switch (Data[46 + BaseAddress])
            {
                case 0x00://LED off
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    WheelB.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    break;
                case 0x01://static
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[49 + BaseAddress], Data[50 + BaseAddress], Data[51 + BaseAddress]));
                    WheelB.Background = new SolidColorBrush(Color.FromArgb(255, Data[49 + BaseAddress], Data[50 + BaseAddress], Data[51 + BaseAddress]));
                    break;
                case 0x02://pulse
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[49 + BaseAddress], Data[50 + BaseAddress], Data[51 + BaseAddress]));
                    WheelB.Background = new SolidColorBrush(Color.FromArgb(255, Data[49 + BaseAddress], Data[50 + BaseAddress], Data[51 + BaseAddress]));
                    break;
                case 0x04://Spectrum
					MainPage.LabelSet.BackGround(Wheel, new Uri("pack://application:,,,/Resources/L10MAIR/WheelSP.png"));
                    break;
            }
            // 左鍵
            switch (Data[73 + BaseAddress])
            {
                // Left zone preview under the same rules as Wheel above: Pulse shows the plain
                // colour until the timer takes over, and Spectrum shows an image.
                case 0x00://LED off
                    Left.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    LeftB.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    break;
                case 0x01://static
                    Left.Background = new SolidColorBrush(Color.FromArgb(255, Data[76 + BaseAddress], Data[77 + BaseAddress], Data[78 + BaseAddress]));
                    LeftB.Background = new SolidColorBrush(Color.FromArgb(255, Data[76 + BaseAddress], Data[77 + BaseAddress], Data[78 + BaseAddress]));
                    break;
                case 0x02://pulse
                    Left.Background = new SolidColorBrush(Color.FromArgb(255, Data[76 + BaseAddress], Data[77 + BaseAddress], Data[78 + BaseAddress]));
                    LeftB.Background = new SolidColorBrush(Color.FromArgb(255, Data[76 + BaseAddress], Data[77 + BaseAddress], Data[78 + BaseAddress]));
                    break;
                case 0x04://Spectrum
					MainPage.LabelSet.BackGround(Left, new Uri("pack://application:,,,/Resources/L10MAIR/LeftSP.png"));
                    break;
            }
            // LOGO
            switch (Data[BaseAddress + 19])
            {
                case 0x00:
                    Off.IsChecked = true;
                    break;
                case 0x01:
                    StaticR.IsChecked = true;
                    break;
                case 0x02:
                    PulseR.IsChecked = true;
                    break;
                case 0x04:
                    SpectrumR.IsChecked = true;
                    break;
                default:
                    StaticR.IsChecked = true;
                    break;
            }
            // initLogo fills the sliders, colour text and picker for LOGO, which is the zone whose
            // mode radio was just selected.
            initLogo();
            // Offsets 3 and 4 hold a little-endian count of 512 ms units; minutes = units × 512 /
            // 1000 / 60, rounded. For example, 585 units give 299 520 ms, about 4.99 min, shown as
            // 5.
            STime.Text = Math.Round(((Data[BaseAddress + 3] + Data[BaseAddress + 4] * 256) * 512) / 1000d / 60d, 0).ToString();
		}

        /// <summary>
        /// Loads LOGO's stored settings into the controls that all three zones share: mode radio,
        /// brightness and speed sliders, Default or Custom, preview colour, hex text and picker
        /// position. It runs whenever LOGO becomes the zone being edited. Brightness bytes run from
        /// 0 to 255 and the slider shows byte / 25.5, so 255 shows as 10; 128 gives about 5.02,
        /// which BrightSlider_ValueChanged rounds to 5.
        /// </summary>
        private void initLogo()
        {
            // Places the picker on slot 1 (22..24) before the mode branch, whatever the mode is.
            FindColorPoint(Data[BaseAddress + 22], Data[BaseAddress + 23], Data[BaseAddress + 24]);
            switch (Data[BaseAddress + 19])
            {
                case 0x00:
                    Off.IsChecked = true;
                    // LOGO's brightness byte is offset 20, shared by Off, Static and Pulse.
                    BrightSlider.Value = (double)Data[BaseAddress + 20] / 25.5;
                    LOGO.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    LOGOB.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    // Off shows 000000 in the hex box rather than the stored colour.
                    RGBText.Text = string.Format("{0:X2}", 0) + string.Format("{0:X2}", 0) + string.Format("{0:X2}", 0);
                    break;
                case 0x01:
                    StaticR.IsChecked = true;
                    BrightSlider.Value = (double)Data[BaseAddress + 20] / 25.5;
                    LOGO.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 22], Data[BaseAddress + 23], Data[BaseAddress + 24]));
                    LOGOB.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 22], Data[BaseAddress + 23], Data[BaseAddress + 24]));
                    RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 22]) + string.Format("{0:X2}", Data[BaseAddress + 23]) + string.Format("{0:X2}", Data[BaseAddress + 24]);
                    break;
                case 0x02:
                    BrightSlider.Value = (double)Data[BaseAddress + 20] / 25.5;
                    // Pulse speed lives in offset 16, which all three zones share, while the
                    // colour count is LOGO's own offset 21.
                    SpeedSlider.Value = (double)Data[BaseAddress + 16];
                    // A count of exactly 1 selects Default; any other count, including 0, selects
                    // Custom.
                    switch (Data[BaseAddress + 21])
                    {
                        case 0x01:
                            Default.IsChecked = true;
                            break;
                        default:
                            Custom.IsChecked = true;
                            break;
                    }
                    // Pulse paints the stored slot 1 colour until the timer's next frame scales
                    // it.
                    LOGO.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 22], Data[BaseAddress + 23], Data[BaseAddress + 24]));
                    LOGOB.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 22], Data[BaseAddress + 23], Data[BaseAddress + 24]));
                    // Sec shows speed × count × 2, so speed 10 with 3 colours gives 60.
                    Sec.Content = SpeedSlider.Value * Data[BaseAddress + 21] * 2;
                    RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 22]) + string.Format("{0:X2}", Data[BaseAddress + 23]) + string.Format("{0:X2}", Data[BaseAddress + 24]);
                    // PulseR is checked only after the sliders, Default or Custom, and Sec have
                    // been filled from Data.
                    PulseR.IsChecked = true;
                    break;
                case 0x04:
                    // Spectrum speed (offset 15) and brightness (offset 14) are single bytes used
                    // by whichever zone is in Spectrum mode.
                    SpeedSlider.Value = (double)Data[BaseAddress + 15];
                    BrightSlider.Value = (double)Data[BaseAddress + 14] / 25.5;
                    // In Spectrum mode LOGO shows a fixed image instead of a colour.
                    MainPage.LabelSet.BackGround(LOGO, new Uri("pack://application:,,,/Resources/L10MAIR/LOGOSP.png"));
                    SpectrumR.IsChecked = true;
                    break;
                // Unknown mode values select Static in the UI only.
                default:
                    StaticR.IsChecked = true;
                    break;
            }
        }

        private void initWheel()
        {
            // Wheel counterpart of initLogo, reading Wheel's group at 46..72: mode 46, brightness
            // 47, count 48 and colours from 49.
            FindColorPoint(Data[BaseAddress + 49], Data[BaseAddress + 50], Data[BaseAddress + 51]);
            // Same mode values as LOGO: 0 Off, 1 Static, 2 Pulse, 4 Spectrum, and anything else
            // shows Static.
            switch (Data[BaseAddress + 46])
            {
                case 0x00:
                    Off.IsChecked = true;
                    BrightSlider.Value = (double)Data[BaseAddress + 47] / 25.5;
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    WheelB.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    RGBText.Text = string.Format("{0:X2}", 0) + string.Format("{0:X2}", 0) + string.Format("{0:X2}", 0);
                    break;
                case 0x01:
                    StaticR.IsChecked = true;
                    BrightSlider.Value = (double)Data[BaseAddress + 47] / 25.5;
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 49], Data[BaseAddress + 50], Data[BaseAddress + 51]));
                    WheelB.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 49], Data[BaseAddress + 50], Data[BaseAddress + 51]));
                    RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 49]) + string.Format("{0:X2}", Data[BaseAddress + 50]) + string.Format("{0:X2}", Data[BaseAddress + 51]);
                    break;
                case 0x02:
                    BrightSlider.Value = (double)Data[BaseAddress + 47] / 25.5;
                    // Wheel pulse also reads the shared speed byte 16, so the slider shows the
                    // same speed for every zone.
                    SpeedSlider.Value = (double)Data[BaseAddress + 16];
                    switch (Data[BaseAddress + 48])
                    {
                        case 0x01:
                            Default.IsChecked = true;
                            break;
                        default:
                            Custom.IsChecked = true;
                            break;
                    }
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 49], Data[BaseAddress + 50], Data[BaseAddress + 51]));
                    WheelB.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 49], Data[BaseAddress + 50], Data[BaseAddress + 51]));
                    Sec.Content = SpeedSlider.Value * Data[BaseAddress + 48] * 2;
                    RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 49]) + string.Format("{0:X2}", Data[BaseAddress + 50]) + string.Format("{0:X2}", Data[BaseAddress + 51]);
                    PulseR.IsChecked = true;
                    break;
                case 0x04:
                    // Spectrum loads the shared speed 15 and brightness 14, the same bytes
                    // initLogo reads.
                    MainPage.LabelSet.BackGround(Wheel, new Uri("pack://application:,,,/Resources/L10MAIR/WheelSP.png"));
                    SpeedSlider.Value = (double)Data[BaseAddress + 15];
                    BrightSlider.Value = (double)Data[BaseAddress + 14] / 25.5;
                    SpectrumR.IsChecked = true;
                    break;
                default:
                    StaticR.IsChecked = true;
                    break;
            }
        }

        private void initLeft()
        {
            // Left counterpart of initLogo, reading mode 73, brightness 74, count 75 and colours
            // from 76.
            FindColorPoint(Data[BaseAddress + 76], Data[BaseAddress + 77], Data[BaseAddress + 78]);
            // Pulse speed and the Spectrum settings come from the shared offsets 16, 15 and 14, as
            // for the other zones.
            switch (Data[BaseAddress + 73])
            {
                case 0x00:
                    Off.IsChecked = true;
                    BrightSlider.Value = (double)Data[BaseAddress + 74] / 25.5;
                    Left.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    LeftB.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    RGBText.Text = string.Format("{0:X2}", 0) + string.Format("{0:X2}", 0) + string.Format("{0:X2}", 0);
                    break;
                case 0x01:
                    StaticR.IsChecked = true;
                    BrightSlider.Value = (double)Data[BaseAddress + 74] / 25.5;
                    Left.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 76], Data[BaseAddress + 77], Data[BaseAddress + 78]));
                    LeftB.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 76], Data[BaseAddress + 77], Data[BaseAddress + 78]));
                    RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 76]) + string.Format("{0:X2}", Data[BaseAddress + 77]) + string.Format("{0:X2}", Data[BaseAddress + 78]);
                    break;
                case 0x02:
                    BrightSlider.Value = (double)Data[BaseAddress + 74] / 25.5;
                    SpeedSlider.Value = (double)Data[BaseAddress + 16];
                    // Offset 75 is Left's colour count, and 1 means Default.
                    switch (Data[BaseAddress + 75])
                    {
                        case 0x01:
                            Default.IsChecked = true;
                            break;
                        default:
                            Custom.IsChecked = true;
                            break;
                    }
                    Left.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 76], Data[BaseAddress + 77], Data[BaseAddress + 78]));
                    LeftB.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 76], Data[BaseAddress + 77], Data[BaseAddress + 78]));
                    Sec.Content = SpeedSlider.Value * Data[BaseAddress + 75] * 2;
                    RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 76]) + string.Format("{0:X2}", Data[BaseAddress + 77]) + string.Format("{0:X2}", Data[BaseAddress + 78]);
                    PulseR.IsChecked = true;
                    break;
                case 0x04:
                    // Left in Spectrum shows its own fixed image in place of a colour.
                    MainPage.LabelSet.BackGround(Left, new Uri("pack://application:,,,/Resources/L10MAIR/LeftSP.png"));
                    SpeedSlider.Value = (double)Data[BaseAddress + 15];
                    BrightSlider.Value = (double)Data[BaseAddress + 14] / 25.5;
                    SpectrumR.IsChecked = true;
                    break;
                default:
                    StaticR.IsChecked = true;
                    break;
            }
        }

		/// <summary>
		/// Window message hook installed in Window_Loaded. Only the application's message number,
		/// MainPage.Define.WndMsg, with wParam 0xA203 is acted on. The dialog is then reloaded from
		/// EEPROM.EEPROMAddress.ProfileData, which discards unsaved edits in Data. The hook returns
		/// IntPtr.Zero and never sets handled, so every message still reaches the window's normal
		/// processing.
		/// </summary>
		private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			if (Msg == MainPage.Define.WndMsg)
			{
				int m = (int)wParam;
				if (m == 0xA203)
				{
                    // A reload runs the full initData, so BaseAddress, Data and every control are
                    // rebuilt from the stored array.
                    initData(EEPROM.EEPROMAddress.ProfileData);
				}
			}
			return IntPtr.Zero;
		}

		/// <summary>
		/// Marks the press as handled so it stops bubbling to parent elements.
		/// </summary>
		private void OK_MouseDown(object sender, MouseButtonEventArgs e)
		{
			e.Handled = true;
		}

		/// <summary>
		/// Hover image for the OK and CANCEL labels. Both names get the same image, and any other
		/// sender is ignored.
		/// </summary>
		private void OK_MouseEnter(object sender, MouseEventArgs e)
		{
			// The sender must be a Label, or the cast throws InvalidCastException.
			Label thisButton = (Label)sender;
            if (thisButton.Name == "OK")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png"), Color1);
            }
            else if (thisButton.Name == "CANCEL")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png"), Color1);
            }
        }

		/// <summary>
		/// Puts the idle image back when the pointer leaves OK or CANCEL.
		/// </summary>
		private void OK_MouseLeave(object sender, MouseEventArgs e)
		{
			Label thisButton = (Label)sender;
            if (thisButton.Name == "OK")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png"), Color1);
            }
            else if (thisButton.Name == "CANCEL")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png"), Color1);
            }
        }

        /// <summary>
        /// Commits or discards the dialog's edits. OK turns the STime minutes into the 512 ms unit
        /// count at offsets 3 and 4, copies all of Data into EEPROM.EEPROMAddress.ProfileData,
        /// sends the first 160 bytes of the profile block and closes with DialogResult true. CANCEL
        /// sends the same 160 offsets from EEPROM.EEPROMAddress.ProfileData, replacing the live
        /// previews sent while editing, and closes with false.
        /// </summary>
        private void OK_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
            // The sender must be a Label; its Name picks the OK or CANCEL branch.
            Label thisButton = (Label)sender;
            if (thisButton.Name == "OK")
            {
                // An empty box becomes 1 minute rather than 0.
                if (STime.Text.Length < 1)
                {
                    STime.Text = "1";
                }
                int Minutes;
                // If the text does not parse, for instance more digits than an int holds, offsets
                // 3 and 4 keep their previous values.
                if (int.TryParse(STime.Text, out Minutes))
                {
                    // Converts minutes to 512 ms units with integer division and caps the result
                    // at 65535 so it fits two bytes. For example, 5 min gives 300 000 / 512 = 585,
                    // and 600 min gives 70 312, which is capped to 65535.
                    long Units = Math.Min((long)Minutes * 1000 * 60 / 512, 65535);
                    // Low byte first, then high byte, so 585 is stored as 73 and 2.
                    Data[BaseAddress + 3] = (byte)(Units % 256);
                    Data[BaseAddress + 4] = (byte)(Units / 256);
                }
                // Copies the whole array, including other profiles' blocks, so the stored image
                // becomes identical to Data.
                for (int i = 0; i < Data.Length; i++)
                {
                    EEPROM.EEPROMAddress.ProfileData[i] = Data[i];
                }
                // CommandDelay drops to 1 for the 160-report burst and goes back to 10 afterwards.
                // The same pattern wraps every bulk send in this class.
                MainPage.Define.CommandDelay = 1;
                for (int i = 0; i < 160; i++)
                {
                    // Each report carries the block offset in its fifth byte and the value in its
                    // sixth. The limit of 160 keeps every offset below 256, so the (byte) cast
                    // never wraps.
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)(i), Data[BaseAddress + i] },
                        MainPage.Define.MouseDevice, 9);
                }
                MainPage.Define.CommandDelay = 10;
                // Setting DialogResult closes the dialog and makes ShowDialog return true.
                DialogResult = true;
            }
            else if (thisButton.Name == "CANCEL")
            {
                // CANCEL uses the same burst delay of 1 as OK.
                MainPage.Define.CommandDelay = 1;
                for (int i = 0; i < 160; i++)
                {
                    // Reads the stored array at the same block position. Those bytes change only
                    // when OK is pressed or from outside this dialog, so they undo the previews
                    // this dialog sent.
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)(i), EEPROM.EEPROMAddress.ProfileData[i + BaseAddress] },
                         MainPage.Define.MouseDevice, 9);
                }
                MainPage.Define.CommandDelay = 10;
                // false makes ShowDialog return false and closes the window.
                DialogResult = false;
            }
		}

		/// <summary>
		/// Starts a window drag only when the last recorded pointer position lies in the top-left
		/// strip, x &lt; 359 and y &lt; 33. DragMove throws InvalidOperationException when the left
		/// button is no longer down, and that exception is caught and ignored.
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
		/// Keeps WindowMouseXY current for the drag test.
		/// </summary>
		private void Window_MouseMove(object sender, MouseEventArgs e)
		{
			WindowMouseXY = Mouse.GetPosition(this);
		}

        /// <summary>
        /// Stores the brightness slider into the edited zone's byte for the checked mode, then
        /// sends offsets 19..90 to the device. Static and Pulse share one byte per zone (20, 47 or
        /// 74), while Spectrum always writes offset 14, whichever zone is edited. Off writes
        /// nothing but still sends. The work runs only while the window is active, so slider values
        /// set by initData before the window activates are not written back.
        /// </summary>
        private void BrightSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
            try
            {
                // Snaps the slider to whole steps 0..10. Assigning a different Value re-enters
                // this handler with the rounded number.
                BrightSlider.Value = Math.Round(BrightSlider.Value, 0);
                if (IsActive)
                {
                    // The mode comes from the radios, not from Data, tried in the order StaticR,
                    // PulseR, SpectrumR.
                    if (StaticR.IsChecked.Value)
                    {
                        if (LOGOB.IsChecked.Value)
                        {
                            // Slider step to byte: 7 × 25.5 = 178.5, stored as 178, and 10 gives
                            // 255.
                            Data[BaseAddress + 20] = (byte)(BrightSlider.Value * 25.5);
                        }
                        else if (WheelB.IsChecked.Value)
                        {
                            Data[BaseAddress + 47] = (byte)(BrightSlider.Value * 25.5);
                        }
                        else if (LeftB.IsChecked.Value)
                        {
                            Data[BaseAddress + 74] = (byte)(BrightSlider.Value * 25.5);
                        }
                    }
                    else if (PulseR.IsChecked.Value)
                    {
                        if (LOGOB.IsChecked.Value)
                        {
                            Data[BaseAddress + 20] = (byte)(BrightSlider.Value * 25.5);
                        }
                        else if (WheelB.IsChecked.Value)
                        {
                            Data[BaseAddress + 47] = (byte)(BrightSlider.Value * 25.5);
                        }
                        else if (LeftB.IsChecked.Value)
                        {
                            Data[BaseAddress + 74] = (byte)(BrightSlider.Value * 25.5);
                        }
                    }
                    else if (SpectrumR.IsChecked.Value)
                    {
                        if (LOGOB.IsChecked.Value)
                        {
                            // Spectrum brightness is one byte for all zones, so all three branches
                            // write offset 14.
                            Data[BaseAddress + 14] = (byte)(BrightSlider.Value * 25.5);
                        }
                        else if (WheelB.IsChecked.Value)
                        {
                            Data[BaseAddress + 14] = (byte)(BrightSlider.Value * 25.5);
                        }
                        else if (LeftB.IsChecked.Value)
                        {
                            Data[BaseAddress + 14] = (byte)(BrightSlider.Value * 25.5);
                        }
                    }
                    MainPage.Define.CommandDelay = 1;
                    // Sends the 72 offsets 19 through 90, one report each, reading Data at the
                    // current block.
                    for (int i = 19; i < 19 + 72; i++)
                    {
                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)(i), Data[BaseAddress + i] },
                            MainPage.Define.MouseDevice, 9);
                    }
                    MainPage.Define.CommandDelay = 10;
                    // Any accepted change enables OK.
                    OK.IsEnabled = true;
                }
            }
            catch(SystemException)
            { }
		}

		/// <summary>
		/// Stores the speed slider either for Pulse, as shared offset 16 plus the derived bytes 17
		/// and 18, or for Spectrum, as offset 15. It then refreshes Sec and sends offsets 19..90.
		/// The preview timer interval is set on every change, active or not, at 4 ms per step, so
		/// speed 5 ticks every 20 ms.
		/// </summary>
		private void SpeedSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			if (IsActive)
			{
                // Rounds to whole steps before storing, so the slider position matches the byte
                // written.
                SpeedSlider.Value = Math.Round(SpeedSlider.Value, 0);
                if (PulseR.IsChecked.Value)
                {
                    if (LOGOB.IsChecked.Value)
                    {
                        Data[BaseAddress + 16] = (byte)SpeedSlider.Value;
                        // Offsets 17 and 18 both get speed × 12 wrapped to a byte: 10 gives 120,
                        // and 25 gives 300 mod 256 = 44.
                        Data[BaseAddress + 17] = (byte)(SpeedSlider.Value * 12 % 256);
                        Data[BaseAddress + 18] = (byte)(SpeedSlider.Value * 12 % 256);
                        // Sec uses the colour count of the zone being edited: 21, 48 or 75.
                        Sec.Content = SpeedSlider.Value * Data[BaseAddress + 21] * 2;
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        Data[BaseAddress + 16] = (byte)SpeedSlider.Value;
                        Data[BaseAddress + 17] = (byte)(SpeedSlider.Value * 12 % 256);
                        Data[BaseAddress + 18] = (byte)(SpeedSlider.Value * 12 % 256);
                        Sec.Content = SpeedSlider.Value * Data[BaseAddress + 48] * 2;
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        Data[BaseAddress + 16] = (byte)SpeedSlider.Value;
                        Data[BaseAddress + 17] = (byte)(SpeedSlider.Value * 12 % 256);
                        Data[BaseAddress + 18] = (byte)(SpeedSlider.Value * 12 % 256);
                        Sec.Content = SpeedSlider.Value * Data[BaseAddress + 75] * 2;
                    }
                }
                else if (SpectrumR.IsChecked.Value)
                {
                    // Spectrum speed is one shared byte, whichever zone is edited.
                    Data[BaseAddress + 15] = (byte)SpeedSlider.Value;
                }
                MainPage.Define.CommandDelay = 1;
                for (int i = 19; i < 19 + 72; i++)
                {
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)(i), Data[BaseAddress + i] },
                        MainPage.Define.MouseDevice, 9);
                }
                MainPage.Define.CommandDelay = 10;
                OK.IsEnabled = true;
			}
            // The interval is set outside the IsActive test, so speed values loaded during
            // initialisation also set the preview rate.
            ShowLEDMode.Interval = new TimeSpan(0, 0, 0, 0, (int)(4 * SpeedSlider.Value));
		}

		/// <summary>
		/// Adds a pulse colour to the edited zone while it has fewer than 8. The new slot, at
		/// 0-based index count, gets a copy of slot 1's colour: with LOGO's count at 2, bytes
		/// 22..24 are copied to 28..30 and the count becomes 3. ShowCustomPulse then redraws the
		/// bar and enables one more of C1..C8. At 8 colours nothing changes, but the bar is still
		/// redrawn.
		/// </summary>
		private void ADDST_Click(object sender, RoutedEventArgs e)
		{
            try
            {
                // The zone is picked by whichever of LOGOB, WheelB and LeftB is checked, in that
                // priority.
                if (LOGOB.IsChecked.Value && Data[BaseAddress + 21] < 8)
                {
                    // Slot index count starts at 22 + count × 3; count 7 gives 43, the last slot
                    // of the LOGO group.
                    Data[BaseAddress + 22 + Data[BaseAddress + 21] * 3] = Data[BaseAddress + 22];
                    Data[BaseAddress + 23 + Data[BaseAddress + 21] * 3] = Data[BaseAddress + 23];
                    Data[BaseAddress + 24 + Data[BaseAddress + 21] * 3] = Data[BaseAddress + 24];
                }
                else if (WheelB.IsChecked.Value && Data[BaseAddress + 48] < 8)
                {
                    Data[BaseAddress + 49 + Data[BaseAddress + 48] * 3] = Data[BaseAddress + 49];
                    Data[BaseAddress + 50 + Data[BaseAddress + 48] * 3] = Data[BaseAddress + 50];
                    Data[BaseAddress + 51 + Data[BaseAddress + 48] * 3] = Data[BaseAddress + 51];
                }
                else if (LeftB.IsChecked.Value && Data[BaseAddress + 75] < 8)
                {
                    Data[BaseAddress + 76 + Data[BaseAddress + 75] * 3] = Data[BaseAddress + 76];
                    Data[BaseAddress + 77 + Data[BaseAddress + 75] * 3] = Data[BaseAddress + 77];
                    Data[BaseAddress + 78 + Data[BaseAddress + 75] * 3] = Data[BaseAddress + 78];
                }
            }
            catch (SystemException)
            { }
            // The count is raised only after the copy, because the copy uses the old count as the
            // index of the new slot.
            if (LOGOB.IsChecked.Value && Data[BaseAddress + 21] < 8)
            {
                Data[BaseAddress + 21]++;
            }
            else if (WheelB.IsChecked.Value && Data[BaseAddress + 48] < 8)
            {
                Data[BaseAddress + 48]++;
            }
            else if (LeftB.IsChecked.Value && Data[BaseAddress + 75] < 8)
            {
                Data[BaseAddress + 75]++;
            }
            // Redraws using the edited zone's count offset so the bar, C1..C8 and Sec reflect the
            // new count.
            if (LOGOB.IsChecked.Value)
            {
                ShowCustomPulse(21);
            }
            else if (WheelB.IsChecked.Value)
            {
                ShowCustomPulse(48);
            }
            else if (LeftB.IsChecked.Value)
            {
                ShowCustomPulse(75);
            }
        }

        /// <summary>
        /// Removes the pulse colour whose C1..C8 radio is checked by moving every later slot of the
        /// edited zone down by three bytes. With C3 checked on LOGO, bytes 31..45 move to 28..42,
        /// and the last slot, 43..45, keeps its old bytes. With C8 checked no bytes move. The count
        /// then drops by one but never below 1, and ShowCustomPulse redraws the bar and hides the
        /// freed radio.
        /// </summary>
        private void DELST_Click(object sender, RoutedEventArgs e)
        {
            if (LOGOB.IsChecked.Value)
            {
                if (C1.IsChecked.Value)
                {
                    // With C1 checked, the seven slots after the first, 25..45, move onto 22..42.
                    for (int i = 0; i < 7 * 3; i++)
                    {
                        Data[BaseAddress + 22 + i] = Data[BaseAddress + 25 + i];
                    }
                }
                else if (C2.IsChecked.Value)
                {
                    for (int i = 0; i < 6 * 3; i++)
                    {
                        Data[BaseAddress + 25 + i] = Data[BaseAddress + 28 + i];
                    }
                }
                else if (C3.IsChecked.Value)
                {
                    for (int i = 0; i < 5 * 3; i++)
                    {
                        Data[BaseAddress + 28 + i] = Data[BaseAddress + 31 + i];
                    }
                }
                else if (C4.IsChecked.Value)
                {
                    for (int i = 0; i < 4 * 3; i++)
                    {
                        Data[BaseAddress + 31 + i] = Data[BaseAddress + 34 + i];
                    }
                }
                else if (C5.IsChecked.Value)
                {
                    for (int i = 0; i < 3 * 3; i++)
                    {
                        Data[BaseAddress + 34 + i] = Data[BaseAddress + 37 + i];
                    }
                }
                else if (C6.IsChecked.Value)
                {
                    for (int i = 0; i < 2 * 3; i++)
                    {
                        Data[BaseAddress + 37 + i] = Data[BaseAddress + 40 + i];
                    }
                }
                else if (C7.IsChecked.Value)
                {
                    for (int i = 0; i < 1 * 3; i++)
                    {
                        Data[BaseAddress + 40 + i] = Data[BaseAddress + 43 + i];
                    }
                }
                // A zone keeps at least one colour. With count 1 the shift above still runs, but
                // the count stays 1.
                if (Data[BaseAddress + 21] > 1)
                {
                    Data[BaseAddress + 21]--;
                }
                ShowCustomPulse(21);
            }
            else if (WheelB.IsChecked.Value)
            {
                // The Wheel slots start at 49, so C1 moves 52..72 onto 49..69.
                if (C1.IsChecked.Value)
                {
                    for (int i = 0; i < 7 * 3; i++)
                    {
                        Data[BaseAddress + 49 + i] = Data[BaseAddress + 52 + i];
                    }
                }
                else if (C2.IsChecked.Value)
                {
                    for (int i = 0; i < 6 * 3; i++)
                    {
                        Data[BaseAddress + 52 + i] = Data[BaseAddress + 55 + i];
                    }
                }
                else if (C3.IsChecked.Value)
                {
                    for (int i = 0; i < 5 * 3; i++)
                    {
                        Data[BaseAddress + 55 + i] = Data[BaseAddress + 58 + i];
                    }
                }
                else if (C4.IsChecked.Value)
                {
                    for (int i = 0; i < 4 * 3; i++)
                    {
                        Data[BaseAddress + 58 + i] = Data[BaseAddress + 61 + i];
                    }
                }
                else if (C5.IsChecked.Value)
                {
                    for (int i = 0; i < 3 * 3; i++)
                    {
                        Data[BaseAddress + 61 + i] = Data[BaseAddress + 64 + i];
                    }
                }
                else if (C6.IsChecked.Value)
                {
                    for (int i = 0; i < 2 * 3; i++)
                    {
                        Data[BaseAddress + 64 + i] = Data[BaseAddress + 67 + i];
                    }
                }
                else if (C7.IsChecked.Value)
                {
                    for (int i = 0; i < 1 * 3; i++)
                    {
                        Data[BaseAddress + 67 + i] = Data[BaseAddress + 70 + i];
                    }
                }
                // Wheel's count at offset 48 also stays at 1 or more.
                if (Data[BaseAddress + 48] > 1)
                {
                    Data[BaseAddress + 48]--;
                }
                ShowCustomPulse(48);
            }
            else if (LeftB.IsChecked.Value)
            {
                // The Left slots start at 76, so C1 moves 79..99 onto 76..96.
                if (C1.IsChecked.Value)
                {
                    for (int i = 0; i < 7 * 3; i++)
                    {
                        Data[BaseAddress + 76 + i] = Data[BaseAddress + 79 + i];
                    }
                }
                else if (C2.IsChecked.Value)
                {
                    for (int i = 0; i < 6 * 3; i++)
                    {
                        Data[BaseAddress + 79 + i] = Data[BaseAddress + 82 + i];
                    }
                }
                else if (C3.IsChecked.Value)
                {
                    for (int i = 0; i < 5 * 3; i++)
                    {
                        Data[BaseAddress + 82 + i] = Data[BaseAddress + 85 + i];
                    }
                }
                else if (C4.IsChecked.Value)
                {
                    for (int i = 0; i < 4 * 3; i++)
                    {
                        Data[BaseAddress + 85 + i] = Data[BaseAddress + 88 + i];
                    }
                }
                else if (C5.IsChecked.Value)
                {
                    for (int i = 0; i < 3 * 3; i++)
                    {
                        Data[BaseAddress + 88 + i] = Data[BaseAddress + 91 + i];
                    }
                }
                else if (C6.IsChecked.Value)
                {
                    for (int i = 0; i < 2 * 3; i++)
                    {
                        Data[BaseAddress + 91 + i] = Data[BaseAddress + 94 + i];
                    }
                }
                else if (C7.IsChecked.Value)
                {
                    for (int i = 0; i < 1 * 3; i++)
                    {
                        Data[BaseAddress + 94 + i] = Data[BaseAddress + 97 + i];
                    }
                }
                // Left's count at offset 75 also stays at 1 or more.
                if (Data[BaseAddress + 75] > 1)
                {
                    Data[BaseAddress + 75]--;
                }
                ShowCustomPulse(75);
            }
        }

        /// <summary>
        /// Rebuilds the pulse preview bar and the C1..C8 row for one zone. Number is the offset of
        /// that zone's colour count (21, 48 or 75), but the colours drawn come from whichever zone
        /// radio is checked, so callers pass the matching offset. For n colours, C1 to Cn are
        /// enabled, shown and centred at 164 / n × (2k − 1). Colour k becomes a gradient stop at
        /// (2k − 1) / (2n), with black stops at 0, at 1 and at every 2k / (2n) in between.
        /// </summary>
        private void ShowCustomPulse(int Number)
        {
            GradientStopCollection nGSC = new GradientStopCollection();
            // Sec = speed × count × 2, recomputed here because the count may just have changed.
            Sec.Content = SpeedSlider.Value * Data[Number + BaseAddress] * 2;
            // Default or Custom follows the count: 1 checks Default, and anything else checks
            // Custom.
            switch (Data[Number + BaseAddress])
            {
                case 0x01:
                    Default.IsChecked = true;
                    break;
                default:
                    Custom.IsChecked = true;
                    break;
            }
            // Counts of 0 or above 8 reach the default branch. The C1..C8 controls then keep their
            // state, and the bar gets an empty stop collection.
            switch (Data[Number + BaseAddress])
            {
                case 0x01:
                    C1.IsEnabled = true;
                    C2.IsEnabled = false;
                    C3.IsEnabled = false;
                    C4.IsEnabled = false;
                    C5.IsEnabled = false;
                    C6.IsEnabled = false;
                    C7.IsEnabled = false;
                    C8.IsEnabled = false;
                    C1.Visibility = Visibility.Visible;
                    C2.Visibility = Visibility.Hidden;
                    C3.Visibility = Visibility.Hidden;
                    C4.Visibility = Visibility.Hidden;
                    C5.Visibility = Visibility.Hidden;
                    C6.Visibility = Visibility.Hidden;
                    C7.Visibility = Visibility.Hidden;
                    C8.Visibility = Visibility.Hidden;
                    // With one colour, C1 is centred at 164; its left margin is 164 minus half its
                    // width.
                    C1.Margin = new Thickness(164 - C1.Width / 2, 0, 0, 0);

                    // For n = 1 the stops are black at 0, the colour at 1 / 2 = 0.5 and black at
                    // 1, so the bar fades in and out once.
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), 0f));
                    if (LOGOB.IsChecked.Value)
                    {
                        // The first colour is picked by the checked zone radio, not by Number.
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 22], Data[BaseAddress + 23], Data[BaseAddress + 24]), (1d / (2 * Data[Number + BaseAddress]))));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 49], Data[BaseAddress + 50], Data[BaseAddress + 51]), (1d / (2 * Data[Number + BaseAddress]))));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 76], Data[BaseAddress + 77], Data[BaseAddress + 78]), (1d / (2 * Data[Number + BaseAddress]))));
                    }
                    // Every case closes with black at offset 1.
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), 1f));
                    break;
                case 0x02:
                    C1.IsEnabled = true;
                    C2.IsEnabled = true;
                    C3.IsEnabled = false;
                    C4.IsEnabled = false;
                    C5.IsEnabled = false;
                    C6.IsEnabled = false;
                    C7.IsEnabled = false;
                    C8.IsEnabled = false;
                    C1.Visibility = Visibility.Visible;
                    C2.Visibility = Visibility.Visible;
                    C3.Visibility = Visibility.Hidden;
                    C4.Visibility = Visibility.Hidden;
                    C5.Visibility = Visibility.Hidden;
                    C6.Visibility = Visibility.Hidden;
                    C7.Visibility = Visibility.Hidden;
                    C8.Visibility = Visibility.Hidden;
                    // Two colours are centred at 82 and 246, the midpoints of two 164-wide halves.
                    C1.Margin = new Thickness(164.0 / 2 - C1.Width / 2, 0, 0, 0);
                    C2.Margin = new Thickness(164 + 164.0 / 2 - C2.Width / 2, 0, 0, 0);
                    
                    // For n = 2 the stops are black at 0, colour 1 at 0.25, black twice at 0.5,
                    // colour 2 at 0.75 and black at 1. The doubled stop marks the border between
                    // the two segments.
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), 0f));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 22], Data[BaseAddress + 23], Data[BaseAddress + 24]), (1d / (2 * Data[Number + BaseAddress]))));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 49], Data[BaseAddress + 50], Data[BaseAddress + 51]), (1d / (2 * Data[Number + BaseAddress]))));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 76], Data[BaseAddress + 77], Data[BaseAddress + 78]), (1d / (2 * Data[Number + BaseAddress]))));
                    }
                    // Closing black for segment 1 and opening black for segment 2, both at 2 /
                    // (2n).
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 2d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 2d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 25], Data[BaseAddress + 26], Data[BaseAddress + 27]), (1d / (2 * Data[Number + BaseAddress])) * 3d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 52], Data[BaseAddress + 53], Data[BaseAddress + 54]), (1d / (2 * Data[Number + BaseAddress])) * 3d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 79], Data[BaseAddress + 80], Data[BaseAddress + 81]), (1d / (2 * Data[Number + BaseAddress])) * 3d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), 1f));
                    break;
                case 0x03:
                    C1.IsEnabled = true;
                    C2.IsEnabled = true;
                    C3.IsEnabled = true;
                    C4.IsEnabled = false;
                    C5.IsEnabled = false;
                    C6.IsEnabled = false;
                    C7.IsEnabled = false;
                    C8.IsEnabled = false;
                    C1.Visibility = Visibility.Visible;
                    C2.Visibility = Visibility.Visible;
                    C3.Visibility = Visibility.Visible;
                    C4.Visibility = Visibility.Hidden;
                    C5.Visibility = Visibility.Hidden;
                    C6.Visibility = Visibility.Hidden;
                    C7.Visibility = Visibility.Hidden;
                    C8.Visibility = Visibility.Hidden;
                    // Three colours are centred at 164 / 3 × 1, 3 and 5, about 54.7, 164 and
                    // 273.3.
                    C1.Margin = new Thickness(164.0 / 3 - C1.Width / 2, 0, 0, 0);
                    C2.Margin = new Thickness(164.0 / 3 * 3 - C2.Width / 2, 0, 0, 0);
                    C3.Margin = new Thickness(164.0 / 3 * 5 - C3.Width / 2, 0, 0, 0);
                    
                    // For n = 3 the colours sit at 1/6, 3/6 and 5/6, and black at 0, 2/6, 4/6 and
                    // 1.
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), 0f));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 22], Data[BaseAddress + 23], Data[BaseAddress + 24]), (1d / (2 * Data[Number + BaseAddress]))));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 49], Data[BaseAddress + 50], Data[BaseAddress + 51]), (1d / (2 * Data[Number + BaseAddress]))));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 76], Data[BaseAddress + 77], Data[BaseAddress + 78]), (1d / (2 * Data[Number + BaseAddress]))));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 2d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 2d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 25], Data[BaseAddress + 26], Data[BaseAddress + 27]), (1d / (2 * Data[Number + BaseAddress])) * 3d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 52], Data[BaseAddress + 53], Data[BaseAddress + 54]), (1d / (2 * Data[Number + BaseAddress])) * 3d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 79], Data[BaseAddress + 80], Data[BaseAddress + 81]), (1d / (2 * Data[Number + BaseAddress])) * 3d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 4d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 4d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 28], Data[BaseAddress + 29], Data[BaseAddress + 30]), (1d / (2 * Data[Number + BaseAddress])) * 5d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 55], Data[BaseAddress + 56], Data[BaseAddress + 57]), (1d / (2 * Data[Number + BaseAddress])) * 5d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 82], Data[BaseAddress + 83], Data[BaseAddress + 84]), (1d / (2 * Data[Number + BaseAddress])) * 5d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), 1f));
                    break;
                case 0x04:
                    C1.IsEnabled = true;
                    C2.IsEnabled = true;
                    C3.IsEnabled = true;
                    C4.IsEnabled = true;
                    C5.IsEnabled = false;
                    C6.IsEnabled = false;
                    C7.IsEnabled = false;
                    C8.IsEnabled = false;
                    C1.Visibility = Visibility.Visible;
                    C2.Visibility = Visibility.Visible;
                    C3.Visibility = Visibility.Visible;
                    C4.Visibility = Visibility.Visible;
                    C5.Visibility = Visibility.Hidden;
                    C6.Visibility = Visibility.Hidden;
                    C7.Visibility = Visibility.Hidden;
                    C8.Visibility = Visibility.Hidden;
                    // Four colours are centred at 41, 123, 205 and 287.
                    C1.Margin = new Thickness(164.0 / 4 - C1.Width / 2, 0, 0, 0);
                    C2.Margin = new Thickness(164.0 / 4 * 3 - C2.Width / 2, 0, 0, 0);
                    C3.Margin = new Thickness(164.0 / 4 * 5 - C3.Width / 2, 0, 0, 0);
                    C4.Margin = new Thickness(164.0 / 4 * 7 - C4.Width / 2, 0, 0, 0);
                    
                    // For n = 4 the colours sit at 1/8, 3/8, 5/8 and 7/8, and the LOGO colours
                    // come from 22, 25, 28 and 31, three bytes apart.
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), 0f));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 22], Data[BaseAddress + 23], Data[BaseAddress + 24]), (1d / (2 * Data[Number + BaseAddress]))));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 49], Data[BaseAddress + 50], Data[BaseAddress + 51]), (1d / (2 * Data[Number + BaseAddress]))));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 76], Data[BaseAddress + 77], Data[BaseAddress + 78]), (1d / (2 * Data[Number + BaseAddress]))));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 2d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 2d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 25], Data[BaseAddress + 26], Data[BaseAddress + 27]), (1d / (2 * Data[Number + BaseAddress])) * 3d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 52], Data[BaseAddress + 53], Data[BaseAddress + 54]), (1d / (2 * Data[Number + BaseAddress])) * 3d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 79], Data[BaseAddress + 80], Data[BaseAddress + 81]), (1d / (2 * Data[Number + BaseAddress])) * 3d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 4d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 4d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 28], Data[BaseAddress + 29], Data[BaseAddress + 30]), (1d / (2 * Data[Number + BaseAddress])) * 5d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 55], Data[BaseAddress + 56], Data[BaseAddress + 57]), (1d / (2 * Data[Number + BaseAddress])) * 5d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 82], Data[BaseAddress + 83], Data[BaseAddress + 84]), (1d / (2 * Data[Number + BaseAddress])) * 5d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 6d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 6d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 31], Data[BaseAddress + 32], Data[BaseAddress + 33]), (1d / (2 * Data[Number + BaseAddress])) * 7d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 58], Data[BaseAddress + 59], Data[BaseAddress + 60]), (1d / (2 * Data[Number + BaseAddress])) * 7d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 85], Data[BaseAddress + 86], Data[BaseAddress + 87]), (1d / (2 * Data[Number + BaseAddress])) * 7d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), 1));
                    break;
                case 0x05:
                    C1.IsEnabled = true;
                    C2.IsEnabled = true;
                    C3.IsEnabled = true;
                    C4.IsEnabled = true;
                    C5.IsEnabled = true;
                    C6.IsEnabled = false;
                    C7.IsEnabled = false;
                    C8.IsEnabled = false;
                    C1.Visibility = Visibility.Visible;
                    C2.Visibility = Visibility.Visible;
                    C3.Visibility = Visibility.Visible;
                    C4.Visibility = Visibility.Visible;
                    C5.Visibility = Visibility.Visible;
                    C6.Visibility = Visibility.Hidden;
                    C7.Visibility = Visibility.Hidden;
                    C8.Visibility = Visibility.Hidden;
                    // Five colours are centred at 164 / 5 × 1, 3, 5, 7 and 9.
                    C1.Margin = new Thickness(164.0 / 5 - C1.Width / 2, 0, 0, 0);
                    C2.Margin = new Thickness(164.0 / 5 * 3 - C2.Width / 2, 0, 0, 0);
                    C3.Margin = new Thickness(164.0 / 5 * 5 - C3.Width / 2, 0, 0, 0);
                    C4.Margin = new Thickness(164.0 / 5 * 7 - C4.Width / 2, 0, 0, 0);
                    C5.Margin = new Thickness(164.0 / 5 * 9 - C5.Width / 2, 0, 0, 0);
                    
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), 0f));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 22], Data[BaseAddress + 23], Data[BaseAddress + 24]), (1d / (2 * Data[Number + BaseAddress]))));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 49], Data[BaseAddress + 50], Data[BaseAddress + 51]), (1d / (2 * Data[Number + BaseAddress]))));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 76], Data[BaseAddress + 77], Data[BaseAddress + 78]), (1d / (2 * Data[Number + BaseAddress]))));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 2d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 2d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 25], Data[BaseAddress + 26], Data[BaseAddress + 27]), (1d / (2 * Data[Number + BaseAddress])) * 3d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 52], Data[BaseAddress + 53], Data[BaseAddress + 54]), (1d / (2 * Data[Number + BaseAddress])) * 3d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 79], Data[BaseAddress + 80], Data[BaseAddress + 81]), (1d / (2 * Data[Number + BaseAddress])) * 3d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 4d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 4d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 28], Data[BaseAddress + 29], Data[BaseAddress + 30]), (1d / (2 * Data[Number + BaseAddress])) * 5d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 55], Data[BaseAddress + 56], Data[BaseAddress + 57]), (1d / (2 * Data[Number + BaseAddress])) * 5d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 82], Data[BaseAddress + 83], Data[BaseAddress + 84]), (1d / (2 * Data[Number + BaseAddress])) * 5d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 6d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 6d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 31], Data[BaseAddress + 32], Data[BaseAddress + 33]), (1d / (2 * Data[Number + BaseAddress])) * 7d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 58], Data[BaseAddress + 59], Data[BaseAddress + 60]), (1d / (2 * Data[Number + BaseAddress])) * 7d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 85], Data[BaseAddress + 86], Data[BaseAddress + 87]), (1d / (2 * Data[Number + BaseAddress])) * 7d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 8d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 8d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 34], Data[BaseAddress + 35], Data[BaseAddress + 36]), (1d / (2 * Data[Number + BaseAddress])) * 9d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 61], Data[BaseAddress + 62], Data[BaseAddress + 63]), (1d / (2 * Data[Number + BaseAddress])) * 9d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 88], Data[BaseAddress + 89], Data[BaseAddress + 90]), (1d / (2 * Data[Number + BaseAddress])) * 9d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), 1f));
                    break;
                case 0x06:
                    C1.IsEnabled = true;
                    C2.IsEnabled = true;
                    C3.IsEnabled = true;
                    C4.IsEnabled = true;
                    C5.IsEnabled = true;
                    C6.IsEnabled = true;
                    C7.IsEnabled = false;
                    C8.IsEnabled = false;
                    C1.Visibility = Visibility.Visible;
                    C2.Visibility = Visibility.Visible;
                    C3.Visibility = Visibility.Visible;
                    C4.Visibility = Visibility.Visible;
                    C5.Visibility = Visibility.Visible;
                    C6.Visibility = Visibility.Visible;
                    C7.Visibility = Visibility.Hidden;
                    C8.Visibility = Visibility.Hidden;
                    // Six colours are centred at 164 / 6 × 1, 3, … 11.
                    C1.Margin = new Thickness(164.0 / 6 - C1.Width / 2, 0, 0, 0);
                    C2.Margin = new Thickness(164.0 / 6 * 3 - C2.Width / 2, 0, 0, 0);
                    C3.Margin = new Thickness(164.0 / 6 * 5 - C3.Width / 2, 0, 0, 0);
                    C4.Margin = new Thickness(164.0 / 6 * 7 - C4.Width / 2, 0, 0, 0);
                    C5.Margin = new Thickness(164.0 / 6 * 9 - C5.Width / 2, 0, 0, 0);
                    C6.Margin = new Thickness(164.0 / 6 * 11 - C6.Width / 2, 0, 0, 0);
                    
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), 0f));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 22], Data[BaseAddress + 23], Data[BaseAddress + 24]), (1d / (2 * Data[Number + BaseAddress]))));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 49], Data[BaseAddress + 50], Data[BaseAddress + 51]), (1d / (2 * Data[Number + BaseAddress]))));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 76], Data[BaseAddress + 77], Data[BaseAddress + 78]), (1d / (2 * Data[Number + BaseAddress]))));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 2d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 2d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 25], Data[BaseAddress + 26], Data[BaseAddress + 27]), (1d / (2 * Data[Number + BaseAddress])) * 3d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 52], Data[BaseAddress + 53], Data[BaseAddress + 54]), (1d / (2 * Data[Number + BaseAddress])) * 3d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 79], Data[BaseAddress + 80], Data[BaseAddress + 81]), (1d / (2 * Data[Number + BaseAddress])) * 3d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 4d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 4d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 28], Data[BaseAddress + 29], Data[BaseAddress + 30]), (1d / (2 * Data[Number + BaseAddress])) * 5d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 55], Data[BaseAddress + 56], Data[BaseAddress + 57]), (1d / (2 * Data[Number + BaseAddress])) * 5d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 82], Data[BaseAddress + 83], Data[BaseAddress + 84]), (1d / (2 * Data[Number + BaseAddress])) * 5d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 6d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 6d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 31], Data[BaseAddress + 32], Data[BaseAddress + 33]), (1d / (2 * Data[Number + BaseAddress])) * 7d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 58], Data[BaseAddress + 59], Data[BaseAddress + 60]), (1d / (2 * Data[Number + BaseAddress])) * 7d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 85], Data[BaseAddress + 86], Data[BaseAddress + 87]), (1d / (2 * Data[Number + BaseAddress])) * 7d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 8d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 8d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 34], Data[BaseAddress + 35], Data[BaseAddress + 36]), (1d / (2 * Data[Number + BaseAddress])) * 9d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 61], Data[BaseAddress + 62], Data[BaseAddress + 63]), (1d / (2 * Data[Number + BaseAddress])) * 9d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 88], Data[BaseAddress + 89], Data[BaseAddress + 90]), (1d / (2 * Data[Number + BaseAddress])) * 9d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 10d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 10d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 37], Data[BaseAddress + 38], Data[BaseAddress + 39]), (1d / (2 * Data[Number + BaseAddress])) * 11d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 64], Data[BaseAddress + 65], Data[BaseAddress + 66]), (1d / (2 * Data[Number + BaseAddress])) * 11d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 91], Data[BaseAddress + 92], Data[BaseAddress + 93]), (1d / (2 * Data[Number + BaseAddress])) * 11d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), 1f));
                    break;
                case 0x07:
                    C1.IsEnabled = true;
                    C2.IsEnabled = true;
                    C3.IsEnabled = true;
                    C4.IsEnabled = true;
                    C5.IsEnabled = true;
                    C6.IsEnabled = true;
                    C7.IsEnabled = true;
                    C8.IsEnabled = false;
                    C1.Visibility = Visibility.Visible;
                    C2.Visibility = Visibility.Visible;
                    C3.Visibility = Visibility.Visible;
                    C4.Visibility = Visibility.Visible;
                    C5.Visibility = Visibility.Visible;
                    C6.Visibility = Visibility.Visible;
                    C7.Visibility = Visibility.Visible;
                    C8.Visibility = Visibility.Hidden;
                    // Seven colours are centred at 164 / 7 × 1, 3, … 13.
                    C1.Margin = new Thickness(164.0 / 7 - C1.Width / 2, 0, 0, 0);
                    C2.Margin = new Thickness(164.0 / 7 * 3 - C2.Width / 2, 0, 0, 0);
                    C3.Margin = new Thickness(164.0 / 7 * 5 - C3.Width / 2, 0, 0, 0);
                    C4.Margin = new Thickness(164.0 / 7 * 7 - C4.Width / 2, 0, 0, 0);
                    C5.Margin = new Thickness(164.0 / 7 * 9 - C5.Width / 2, 0, 0, 0);
                    C6.Margin = new Thickness(164.0 / 7 * 11 - C6.Width / 2, 0, 0, 0);
                    C7.Margin = new Thickness(164.0 / 7 * 13 - C7.Width / 2, 0, 0, 0);
                    
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), 0f));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 22], Data[BaseAddress + 23], Data[BaseAddress + 24]), (1d / (2 * Data[Number + BaseAddress]))));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 49], Data[BaseAddress + 50], Data[BaseAddress + 51]), (1d / (2 * Data[Number + BaseAddress]))));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 76], Data[BaseAddress + 77], Data[BaseAddress + 78]), (1d / (2 * Data[Number + BaseAddress]))));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 2d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 2d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 25], Data[BaseAddress + 26], Data[BaseAddress + 27]), (1d / (2 * Data[Number + BaseAddress])) * 3d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 52], Data[BaseAddress + 53], Data[BaseAddress + 54]), (1d / (2 * Data[Number + BaseAddress])) * 3d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 79], Data[BaseAddress + 80], Data[BaseAddress + 81]), (1d / (2 * Data[Number + BaseAddress])) * 3d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 4d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 4d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 28], Data[BaseAddress + 29], Data[BaseAddress + 30]), (1d / (2 * Data[Number + BaseAddress])) * 5d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 55], Data[BaseAddress + 56], Data[BaseAddress + 57]), (1d / (2 * Data[Number + BaseAddress])) * 5d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 82], Data[BaseAddress + 83], Data[BaseAddress + 84]), (1d / (2 * Data[Number + BaseAddress])) * 5d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 6d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 6d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 31], Data[BaseAddress + 32], Data[BaseAddress + 33]), (1d / (2 * Data[Number + BaseAddress])) * 7d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 58], Data[BaseAddress + 59], Data[BaseAddress + 60]), (1d / (2 * Data[Number + BaseAddress])) * 7d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 85], Data[BaseAddress + 86], Data[BaseAddress + 87]), (1d / (2 * Data[Number + BaseAddress])) * 7d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 8d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 8d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 34], Data[BaseAddress + 35], Data[BaseAddress + 36]), (1d / (2 * Data[Number + BaseAddress])) * 9d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 61], Data[BaseAddress + 62], Data[BaseAddress + 63]), (1d / (2 * Data[Number + BaseAddress])) * 9d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 88], Data[BaseAddress + 89], Data[BaseAddress + 90]), (1d / (2 * Data[Number + BaseAddress])) * 9d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 10d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 10d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 37], Data[BaseAddress + 38], Data[BaseAddress + 39]), (1d / (2 * Data[Number + BaseAddress])) * 11d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 64], Data[BaseAddress + 65], Data[BaseAddress + 66]), (1d / (2 * Data[Number + BaseAddress])) * 11d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 91], Data[BaseAddress + 92], Data[BaseAddress + 93]), (1d / (2 * Data[Number + BaseAddress])) * 11d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 12d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 12d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 40], Data[BaseAddress + 41], Data[BaseAddress + 42]), (1d / (2 * Data[Number + BaseAddress])) * 13d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 67], Data[BaseAddress + 68], Data[BaseAddress + 69]), (1d / (2 * Data[Number + BaseAddress])) * 13d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 94], Data[BaseAddress + 95], Data[BaseAddress + 96]), (1d / (2 * Data[Number + BaseAddress])) * 13d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), 1f));
                    break;
                case 0x08:
                    C1.IsEnabled = true;
                    C2.IsEnabled = true;
                    C3.IsEnabled = true;
                    C4.IsEnabled = true;
                    C5.IsEnabled = true;
                    C6.IsEnabled = true;
                    C7.IsEnabled = true;
                    C8.IsEnabled = true;
                    C1.Visibility = Visibility.Visible;
                    C2.Visibility = Visibility.Visible;
                    C3.Visibility = Visibility.Visible;
                    C4.Visibility = Visibility.Visible;
                    C5.Visibility = Visibility.Visible;
                    C6.Visibility = Visibility.Visible;
                    C7.Visibility = Visibility.Visible;
                    C8.Visibility = Visibility.Visible;
                    // Eight colours are centred at 20.5, 61.5 and onward in steps of 41 up to
                    // 307.5.
                    C1.Margin = new Thickness(164.0 / 8 - C1.Width / 2, 0, 0, 0);
                    C2.Margin = new Thickness(164.0 / 8 * 3 - C2.Width / 2, 0, 0, 0);
                    C3.Margin = new Thickness(164.0 / 8 * 5 - C3.Width / 2, 0, 0, 0);
                    C4.Margin = new Thickness(164.0 / 8 * 7 - C4.Width / 2, 0, 0, 0);
                    C5.Margin = new Thickness(164.0 / 8 * 9 - C5.Width / 2, 0, 0, 0);
                    C6.Margin = new Thickness(164.0 / 8 * 11 - C6.Width / 2, 0, 0, 0);
                    C7.Margin = new Thickness(164.0 / 8 * 13 - C7.Width / 2, 0, 0, 0);
                    C8.Margin = new Thickness(164.0 / 8 * 15 - C8.Width / 2, 0, 0, 0);
                    
                    // n = 8 reaches the last slot of each zone: LOGO 43..45, Wheel 70..72 and Left
                    // 97..99.
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), 0f));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 22], Data[BaseAddress + 23], Data[BaseAddress + 24]), (1d / (2 * Data[Number + BaseAddress]))));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 49], Data[BaseAddress + 50], Data[BaseAddress + 51]), (1d / (2 * Data[Number + BaseAddress]))));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 76], Data[BaseAddress + 77], Data[BaseAddress + 78]), (1d / (2 * Data[Number + BaseAddress]))));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 2d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 2d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 25], Data[BaseAddress + 26], Data[BaseAddress + 27]), (1d / (2 * Data[Number + BaseAddress])) * 3d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 52], Data[BaseAddress + 53], Data[BaseAddress + 54]), (1d / (2 * Data[Number + BaseAddress])) * 3d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 79], Data[BaseAddress + 80], Data[BaseAddress + 81]), (1d / (2 * Data[Number + BaseAddress])) * 3d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 4d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 4d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 28], Data[BaseAddress + 29], Data[BaseAddress + 30]), (1d / (2 * Data[Number + BaseAddress])) * 5d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 55], Data[BaseAddress + 56], Data[BaseAddress + 57]), (1d / (2 * Data[Number + BaseAddress])) * 5d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 82], Data[BaseAddress + 83], Data[BaseAddress + 84]), (1d / (2 * Data[Number + BaseAddress])) * 5d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 6d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 6d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 31], Data[BaseAddress + 32], Data[BaseAddress + 33]), (1d / (2 * Data[Number + BaseAddress])) * 7d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 58], Data[BaseAddress + 59], Data[BaseAddress + 60]), (1d / (2 * Data[Number + BaseAddress])) * 7d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 85], Data[BaseAddress + 86], Data[BaseAddress + 87]), (1d / (2 * Data[Number + BaseAddress])) * 7d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 8d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 8d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 34], Data[BaseAddress + 35], Data[BaseAddress + 36]), (1d / (2 * Data[Number + BaseAddress])) * 9d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 61], Data[BaseAddress + 62], Data[BaseAddress + 63]), (1d / (2 * Data[Number + BaseAddress])) * 9d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 88], Data[BaseAddress + 89], Data[BaseAddress + 90]), (1d / (2 * Data[Number + BaseAddress])) * 9d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 10d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 10d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 37], Data[BaseAddress + 38], Data[BaseAddress + 39]), (1d / (2 * Data[Number + BaseAddress])) * 11d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 64], Data[BaseAddress + 65], Data[BaseAddress + 66]), (1d / (2 * Data[Number + BaseAddress])) * 11d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 91], Data[BaseAddress + 92], Data[BaseAddress + 93]), (1d / (2 * Data[Number + BaseAddress])) * 11d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 12d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 12d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 40], Data[BaseAddress + 41], Data[BaseAddress + 42]), (1d / (2 * Data[Number + BaseAddress])) * 13d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 67], Data[BaseAddress + 68], Data[BaseAddress + 69]), (1d / (2 * Data[Number + BaseAddress])) * 13d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 94], Data[BaseAddress + 95], Data[BaseAddress + 96]), (1d / (2 * Data[Number + BaseAddress])) * 13d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 14d));
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), (1d / (2 * Data[Number + BaseAddress])) * 14d));
                    if (LOGOB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 43], Data[BaseAddress + 44], Data[BaseAddress + 45]), (1d / (2 * Data[Number + BaseAddress])) * 15d));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 70], Data[BaseAddress + 71], Data[BaseAddress + 72]), (1d / (2 * Data[Number + BaseAddress])) * 15d));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        nGSC.Add(new GradientStop(Color.FromArgb(255, Data[BaseAddress + 97], Data[BaseAddress + 98], Data[BaseAddress + 99]), (1d / (2 * Data[Number + BaseAddress])) * 15d));
                    }
                    nGSC.Add(new GradientStop(Color.FromArgb(255, 0, 0, 0), 1f));
                    break;
                // Counts 0 and 9..255 add no stops.
                default:
                    break;
            }
            // Replaces the stop collection on PulseBar in one assignment. OK is enabled because
            // the count or a colour may have changed.
            PulseBar.GradientStops = nGSC;
            OK.IsEnabled = true;
        }

        /// <summary>
        /// One Checked handler shared by the mode radios (Off, StaticR, PulseR, SpectrumR), by
        /// Default and Custom, and by C1..C8, told apart by Name. Mode radios write the edited
        /// zone's mode byte (19, 46 or 73), rearrange the panels and send offsets 0x13 and 0x2E,
        /// which are 19 and 46, at once. Every branch then sends offsets 19..90 in bulk and enables
        /// OK. A SystemException from any step is swallowed, and the remaining steps are skipped.
        /// </summary>
        private void LinkB_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                RadioButton thisButton = (RadioButton)sender;
                // Off paints the zone preview black and hides the brightness, speed and colour
                // panels. The zone's colour bytes stay in Data for when another mode is chosen.
                if (thisButton.Name == "Off")
                {
                    if (LOGOB.IsChecked.Value)
                    {
                        Data[BaseAddress + 19] = 0x00;
                        LOGO.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        Data[BaseAddress + 46] = 0x00;
                        Wheel.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        Data[BaseAddress + 73] = 0x00;
                        Left.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    }
                    Brightness.Visibility = Visibility.Hidden;
                    SpeedGrid.Visibility = Visibility.Hidden;
                    // SleepMode moves to 450,125 while the colour controls are hidden, compared
                    // with 390,139 in the other modes.
                    SleepMode.Margin = new Thickness(450, 125, 0, 0);
                    SpeedGrid.IsEnabled = false;
                    ColorControl.Visibility = Visibility.Hidden;
                    // Offsets 0x13 and 0x2E are the LOGO and Wheel mode bytes, sent singly before
                    // the bulk send at the end.
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 0x13, Data[BaseAddress + 19] }, MainPage.Define.MouseDevice, 9);
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 0x2E, Data[BaseAddress + 46] }, MainPage.Define.MouseDevice, 9);
                }
                else if (thisButton.Name == "StaticR")
                {
                    // Static sets mode 1 and reloads the zone through its init method, so the
                    // sliders and picker show the stored values.
                    if (LOGOB.IsChecked.Value)
                    {
                        Data[BaseAddress + 19] = 0x01;
                        LOGO.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 22], Data[BaseAddress + 23], Data[BaseAddress + 24]));
                        initLogo();
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        Data[BaseAddress + 46] = 0x01;
                        Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 49], Data[BaseAddress + 50], Data[BaseAddress + 51]));
                        initWheel();
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        Data[BaseAddress + 73] = 0x01;
                        Left.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 76], Data[BaseAddress + 77], Data[BaseAddress + 78]));
                        initLeft();
                    }
                    // Static hides the pulse row and sets ColorSelect's top to 87, while Pulse
                    // uses 137. The same 50-pixel step separates the 255 and 305 tops used for
                    // Circle.
                    PulseSelect.Visibility = Visibility.Hidden;
                    ColorSelect.Margin = new Thickness(16.5 + 2.5, 30 + 57, 54, 10);

                    // The same SleepMode position is used by Static, Pulse and Spectrum.
                    SleepMode.Margin = new Thickness(390, 139, 0, 0);
                    SpeedGrid.Visibility = Visibility.Hidden;
                    Brightness.Visibility = Visibility.Visible;
                    Default.Visibility = Visibility.Hidden;
                    Custom.Visibility = Visibility.Hidden;
                    MainPage.LabelSet.BackGround(ColorControl, new Uri("pack://application:,,,/Resources/L10MAIR/StaticBG.png"));
                    ColorControl.Visibility = Visibility.Visible;
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 0x13, Data[BaseAddress + 19] }, MainPage.Define.MouseDevice, 9);
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 0x2E, Data[BaseAddress + 46] }, MainPage.Define.MouseDevice, 9);
                }
                else if (thisButton.Name == "PulseR")
                {
                    // Loaded first so the Sec values computed below use the stored pulse speed.
                    SpeedSlider.Value = (double)Data[BaseAddress + 16];
                    if (LOGOB.IsChecked.Value)
                    {
                        Data[BaseAddress + 19] = 0x02;
                        Sec.Content = SpeedSlider.Value * Data[BaseAddress + 21] * 2;
                        // ShowCustomPulse draws the bar before initLogo loads the rest of the
                        // controls.
                        ShowCustomPulse(21);
                        initLogo();
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        Data[BaseAddress + 46] = 0x02;
                        Sec.Content = SpeedSlider.Value * Data[BaseAddress + 48] * 2;
                        ShowCustomPulse(48);
                        initWheel();
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        Data[BaseAddress + 73] = 0x02;
                        Sec.Content = SpeedSlider.Value * Data[BaseAddress + 75] * 2;
                        ShowCustomPulse(75);
                        initLeft();
                    }
                    // Pulse shows the pulse row, speed, brightness and the Default and Custom
                    // choices, and lowers ColorSelect by 50 pixels.
                    PulseSelect.Visibility = Visibility.Visible;
                    SpeedGrid.Visibility = Visibility.Visible;
                    Brightness.Visibility = Visibility.Visible;
                    Default.Visibility = Visibility.Visible;
                    Custom.Visibility = Visibility.Visible;
                    SleepMode.Margin = new Thickness(390, 139, 0, 0);
                    ColorSelect.Margin = new Thickness(16.5 + 2.5, 30 + 57 + 50, 54, 10);
                    MainPage.LabelSet.BackGround(ColorControl, new Uri("pack://application:,,,/Resources/L10MAIR/PulseBG.png"));
                    ColorControl.Visibility = Visibility.Visible;
                    Sec.Content = SpeedSlider.Value * Data[BaseAddress + 21] * 2;
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 0x13, Data[BaseAddress + 19] }, MainPage.Define.MouseDevice, 9);
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 0x2E, Data[BaseAddress + 46] }, MainPage.Define.MouseDevice, 9);
                }
                else if (thisButton.Name == "SpectrumR")
                {
                    // Spectrum sets mode 4 and hides the colour panel, because the Spectrum
                    // preview uses fixed hues rather than stored colours.
                    if (LOGOB.IsChecked.Value)
                    {
                        Data[BaseAddress + 19] = 0x04;
                        Sec.Content = SpeedSlider.Value * Data[BaseAddress + 21] * 2;
                        initLogo();
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        Data[BaseAddress + 46] = 0x04;
                        Sec.Content = SpeedSlider.Value * Data[BaseAddress + 48] * 2;
                        initWheel();
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        Data[BaseAddress + 73] = 0x04;
                        Sec.Content = SpeedSlider.Value * Data[BaseAddress + 75] * 2;
                        initLeft();
                    }
                    SpeedGrid.Visibility = Visibility.Visible;
                    Brightness.Visibility = Visibility.Visible;
                    SleepMode.Margin = new Thickness(390, 139, 0, 0);
                    // The speed and brightness grids stay visible; their values come from the
                    // shared offsets 15 and 14.
                    ColorControl.Visibility = Visibility.Hidden;
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 0x13, Data[BaseAddress + 19] }, MainPage.Define.MouseDevice, 9);
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 0x2E, Data[BaseAddress + 46] }, MainPage.Define.MouseDevice, 9);
                }
                else if (thisButton.Name == "Default")
                {
                    // Default forces the edited zone to a single colour (count 1), selects C1 and
                    // hides the add and delete buttons. Slots 2..8 keep their bytes in Data.
                    C1.IsChecked = true;
                    if (LOGOB.IsChecked.Value)
                    {
                        Data[BaseAddress + 21] = 0x01;
                        ShowCustomPulse(21);
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        Data[BaseAddress + 48] = 0x01;
                        ShowCustomPulse(48);
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        Data[BaseAddress + 75] = 0x01;
                        ShowCustomPulse(75);
                    }
                    // Hiding ADDST and DELST leaves the single-colour bar as the only pulse
                    // option.
                    ADDST.Visibility = Visibility.Hidden;
                    DELST.Visibility = Visibility.Hidden;
                }
                else if (thisButton.Name == "Custom")
                {
                    // Custom only reveals the add and delete buttons, and the count stays as it
                    // is.
                    ADDST.Visibility = Visibility.Visible;
                    DELST.Visibility = Visibility.Visible;
                }
                else if (thisButton.Name == "C1")
                {
                    // The C1..C8 branches show that slot's colour as hex, paint the zone preview
                    // with it and move the picker. Assigning RGBText.Text raises its TextChanged
                    // event; RGBText_TextChanged then parses the text and calls PathColor, which
                    // writes the colour back into the checked slot.
                    if (LOGOB.IsChecked.Value)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 22])
                            + string.Format("{0:X2}", Data[BaseAddress + 23]) + string.Format("{0:X2}", Data[BaseAddress + 24]);
                        LOGO.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 22], Data[BaseAddress + 23], Data[BaseAddress + 24]));
                        FindColorPoint(Data[BaseAddress + 22], Data[BaseAddress + 23], Data[BaseAddress + 24]);
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 49])
                            + string.Format("{0:X2}", Data[BaseAddress + 50]) + string.Format("{0:X2}", Data[BaseAddress + 51]);
                        Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 49], Data[BaseAddress + 50], Data[BaseAddress + 51]));
                        FindColorPoint(Data[BaseAddress + 49], Data[BaseAddress + 50], Data[BaseAddress + 51]);
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 76])
                            + string.Format("{0:X2}", Data[BaseAddress + 77]) + string.Format("{0:X2}", Data[BaseAddress + 78]);
                        Left.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 76], Data[BaseAddress + 77], Data[BaseAddress + 78]));
                        FindColorPoint(Data[BaseAddress + 76], Data[BaseAddress + 77], Data[BaseAddress + 78]);
                    }
                }
                else if (thisButton.Name == "C2")
                {
                    // C2 reads the second slot: LOGO 25..27, Wheel 52..54 and Left 79..81.
                    if (LOGOB.IsChecked.Value)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 25])
                            + string.Format("{0:X2}", Data[BaseAddress + 26]) + string.Format("{0:X2}", Data[BaseAddress + 27]);
                        LOGO.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 25], Data[BaseAddress + 26], Data[BaseAddress + 27]));
                        FindColorPoint(Data[BaseAddress + 25], Data[BaseAddress + 26], Data[BaseAddress + 27]);
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 52])
                            + string.Format("{0:X2}", Data[BaseAddress + 53]) + string.Format("{0:X2}", Data[BaseAddress + 54]);
                        Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 52], Data[BaseAddress + 53], Data[BaseAddress + 54]));
                        FindColorPoint(Data[BaseAddress + 52], Data[BaseAddress + 53], Data[BaseAddress + 54]);
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 79])
                            + string.Format("{0:X2}", Data[BaseAddress + 80]) + string.Format("{0:X2}", Data[BaseAddress + 81]);
                        Left.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 79], Data[BaseAddress + 80], Data[BaseAddress + 81]));
                        FindColorPoint(Data[BaseAddress + 79], Data[BaseAddress + 80], Data[BaseAddress + 81]);
                    }
                }
                else if (thisButton.Name == "C3")
                {
                    // C3 reads the third slot: LOGO 28..30, Wheel 55..57 and Left 82..84.
                    if (LOGOB.IsChecked.Value)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 28])
                            + string.Format("{0:X2}", Data[BaseAddress + 29]) + string.Format("{0:X2}", Data[BaseAddress + 30]);
                        LOGO.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 28], Data[BaseAddress + 29], Data[BaseAddress + 30]));
                        FindColorPoint(Data[BaseAddress + 28], Data[BaseAddress + 29], Data[BaseAddress + 30]);
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 55])
                            + string.Format("{0:X2}", Data[BaseAddress + 56]) + string.Format("{0:X2}", Data[BaseAddress + 57]);
                        Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 55], Data[BaseAddress + 56], Data[BaseAddress + 57]));
                        FindColorPoint(Data[BaseAddress + 55], Data[BaseAddress + 56], Data[BaseAddress + 57]);
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 82])
                            + string.Format("{0:X2}", Data[BaseAddress + 83]) + string.Format("{0:X2}", Data[BaseAddress + 84]);
                        Left.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 82], Data[BaseAddress + 83], Data[BaseAddress + 84]));
                        FindColorPoint(Data[BaseAddress + 82], Data[BaseAddress + 83], Data[BaseAddress + 84]);
                    }
                }
                else if (thisButton.Name == "C4")
                {
                    // C4 reads the fourth slot: LOGO 31..33, Wheel 58..60 and Left 85..87.
                    if (LOGOB.IsChecked.Value)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 31])
                            + string.Format("{0:X2}", Data[BaseAddress + 32]) + string.Format("{0:X2}", Data[BaseAddress + 33]);
                        LOGO.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 31], Data[BaseAddress + 32], Data[BaseAddress + 33]));
                        FindColorPoint(Data[BaseAddress + 31], Data[BaseAddress + 32], Data[BaseAddress + 33]);
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 58])
                            + string.Format("{0:X2}", Data[BaseAddress + 59]) + string.Format("{0:X2}", Data[BaseAddress + 60]);
                        Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 58], Data[BaseAddress + 59], Data[BaseAddress + 60]));
                        FindColorPoint(Data[BaseAddress + 58], Data[BaseAddress + 59], Data[BaseAddress + 60]);
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 85])
                            + string.Format("{0:X2}", Data[BaseAddress + 86]) + string.Format("{0:X2}", Data[BaseAddress + 87]);
                        Left.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 85], Data[BaseAddress + 86], Data[BaseAddress + 87]));
                        FindColorPoint(Data[BaseAddress + 85], Data[BaseAddress + 86], Data[BaseAddress + 87]);
                    }
                }
                else if (thisButton.Name == "C5")
                {
                    // C5 reads the fifth slot: LOGO 34..36, Wheel 61..63 and Left 88..90.
                    if (LOGOB.IsChecked.Value)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 34])
                            + string.Format("{0:X2}", Data[BaseAddress + 35]) + string.Format("{0:X2}", Data[BaseAddress + 36]);
                        LOGO.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 34], Data[BaseAddress + 35], Data[BaseAddress + 36]));
                        FindColorPoint(Data[BaseAddress + 34], Data[BaseAddress + 35], Data[BaseAddress + 36]);
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 61])
                            + string.Format("{0:X2}", Data[BaseAddress + 62]) + string.Format("{0:X2}", Data[BaseAddress + 63]);
                        Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 61], Data[BaseAddress + 62], Data[BaseAddress + 63]));
                        FindColorPoint(Data[BaseAddress + 61], Data[BaseAddress + 62], Data[BaseAddress + 63]);
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 88])
                            + string.Format("{0:X2}", Data[BaseAddress + 89]) + string.Format("{0:X2}", Data[BaseAddress + 90]);
                        Left.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 88], Data[BaseAddress + 89], Data[BaseAddress + 90]));
                        FindColorPoint(Data[BaseAddress + 88], Data[BaseAddress + 89], Data[BaseAddress + 90]);
                    }
                }
                else if (thisButton.Name == "C6")
                {
                    // C6 reads the sixth slot: LOGO 37..39, Wheel 64..66 and Left 91..93.
                    if (LOGOB.IsChecked.Value)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 37])
                            + string.Format("{0:X2}", Data[BaseAddress + 38]) + string.Format("{0:X2}", Data[BaseAddress + 39]);
                        LOGO.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 37], Data[BaseAddress + 38], Data[BaseAddress + 39]));
                        FindColorPoint(Data[BaseAddress + 37], Data[BaseAddress + 38], Data[BaseAddress + 39]);
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 64])
                            + string.Format("{0:X2}", Data[BaseAddress + 65]) + string.Format("{0:X2}", Data[BaseAddress + 66]);
                        Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 64], Data[BaseAddress + 65], Data[BaseAddress + 66]));
                        FindColorPoint(Data[BaseAddress + 64], Data[BaseAddress + 65], Data[BaseAddress + 66]);
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 91])
                            + string.Format("{0:X2}", Data[BaseAddress + 92]) + string.Format("{0:X2}", Data[BaseAddress + 93]);
                        Left.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 91], Data[BaseAddress + 92], Data[BaseAddress + 93]));
                        FindColorPoint(Data[BaseAddress + 91], Data[BaseAddress + 92], Data[BaseAddress + 93]);
                    }
                }
                else if (thisButton.Name == "C7")
                {
                    // C7 reads the seventh slot: LOGO 40..42, Wheel 67..69 and Left 94..96.
                    if (LOGOB.IsChecked.Value)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 40])
                            + string.Format("{0:X2}", Data[BaseAddress + 41]) + string.Format("{0:X2}", Data[BaseAddress + 42]);
                        LOGO.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 40], Data[BaseAddress + 41], Data[BaseAddress + 42]));
                        FindColorPoint(Data[BaseAddress + 40], Data[BaseAddress + 41], Data[BaseAddress + 42]);
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 67])
                            + string.Format("{0:X2}", Data[BaseAddress + 68]) + string.Format("{0:X2}", Data[BaseAddress + 69]);
                        Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 67], Data[BaseAddress + 68], Data[BaseAddress + 69]));
                        FindColorPoint(Data[BaseAddress + 67], Data[BaseAddress + 68], Data[BaseAddress + 69]);
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 94])
                            + string.Format("{0:X2}", Data[BaseAddress + 95]) + string.Format("{0:X2}", Data[BaseAddress + 96]);
                        Left.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 94], Data[BaseAddress + 95], Data[BaseAddress + 96]));
                        FindColorPoint(Data[BaseAddress + 94], Data[BaseAddress + 95], Data[BaseAddress + 96]);
                    }
                }
                else if (thisButton.Name == "C8")
                {
                    // C8 reads the last slot: LOGO 43..45, Wheel 70..72 and Left 97..99.
                    if (LOGOB.IsChecked.Value)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 43])
                            + string.Format("{0:X2}", Data[BaseAddress + 44]) + string.Format("{0:X2}", Data[BaseAddress + 45]);
                        LOGO.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 43], Data[BaseAddress + 44], Data[BaseAddress + 45]));
                        FindColorPoint(Data[BaseAddress + 43], Data[BaseAddress + 44], Data[BaseAddress + 45]);
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 70])
                            + string.Format("{0:X2}", Data[BaseAddress + 71]) + string.Format("{0:X2}", Data[BaseAddress + 72]);
                        Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 70], Data[BaseAddress + 71], Data[BaseAddress + 72]));
                        FindColorPoint(Data[BaseAddress + 70], Data[BaseAddress + 71], Data[BaseAddress + 72]);
                    }
                    else if (LeftB.IsChecked.Value)
                    {
                        RGBText.Text = string.Format("{0:X2}", Data[BaseAddress + 97])
                            + string.Format("{0:X2}", Data[BaseAddress + 98]) + string.Format("{0:X2}", Data[BaseAddress + 99]);
                        Left.Background = new SolidColorBrush(Color.FromArgb(255, Data[BaseAddress + 97], Data[BaseAddress + 98], Data[BaseAddress + 99]));
                        FindColorPoint(Data[BaseAddress + 97], Data[BaseAddress + 98], Data[BaseAddress + 99]);
                    }
                }
                // Bulk send shared by every branch, including Custom and C1..C8, which change no
                // bytes in this method themselves.
                MainPage.Define.CommandDelay = 1;
                for (int i = 19; i < 19 + 72; i++)
                {
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)(i), Data[BaseAddress + i] },
                        MainPage.Define.MouseDevice, 9);
                }
                MainPage.Define.CommandDelay = 10;
                OK.IsEnabled = true;
            }
            catch (SystemException)
            { }
        }

        /// <summary>
        /// Finds where a colour sits on the picker by brute force. For each of the 217 hues it
        /// walks the same 168 × 168 grid that slider_ValueChanged paints, computes each cell's
        /// truncated RGB and stops at that hue's first exact match. The hue loop itself does not
        /// stop, so the last hue with a match wins; white FFFFFF matches the first cell of every
        /// hue and therefore ends on hue 216. With no exact match anywhere, hue 0 and pixel 0,0 are
        /// used. A call tests up to 217 × 168 × 168, about 6.1 million cells.
        /// </summary>
        private void FindColorPoint(byte RR, byte RG, byte RB)
        {
            int RsutX, RsutY, RsutM;
            RsutX = 0;
            RsutY = 0;
            RsutM = 0;
            // DifLP is the hue index, and results from a later hue overwrite RsutM, RsutX and
            // RsutY from an earlier one.
            for (int DifLP = 0; DifLP < 217; DifLP++)
            {
                // DonePoint skips the remaining rows of this hue once it has matched; the inner
                // break only leaves the current row.
                bool DonePoint = false;
                double ActualColorR, ActualColorG, ActualColorB;
                double BottomColorR = 255;
                double BottomColorG = 255;
                double BottomColorB = 255;
                ActualColorR = (double)colorarray[DifLP * 3];
                ActualColorG = (double)colorarray[DifLP * 3 + 1];
                ActualColorB = (double)colorarray[DifLP * 3 + 2];
                for (int DifRP = 0; DifRP < 168; DifRP++)
                {
                    if (DonePoint == false)
                    {
                        // Row DifRP sets the overall level, (167 − DifRP) / 167, which runs from 1
                        // at DifRP 0 down to 0 at 167. The level is applied both to the grey end,
                        // 255 × level, and to the hue end.
                        BottomColorR = 255 * ((double)(167 - DifRP) / 167);
                        BottomColorG = 255 * ((double)(167 - DifRP) / 167);
                        BottomColorB = 255 * ((double)(167 - DifRP) / 167);
                        for (int DifLine = 0; DifLine < 168; DifLine++)
                        {

                            // Along a row the value slides linearly from the grey end at DifLine 0
                            // to hue × level at DifLine 167, then is truncated to int. At DifRP 0
                            // and DifLine 0 every hue gives 255,255,255, and at DifRP 167 every
                            // cell is 0,0,0.
                            int GotcolorR = (int)(BottomColorR - ((BottomColorR - (ActualColorR * (167 - DifRP) / 167))) / 167 * (DifLine));
                            int GotcolorG = (int)(BottomColorG - ((BottomColorG - (ActualColorG * (167 - DifRP) / 167))) / 167 * (DifLine));
                            int GotcolorB = (int)(BottomColorB - ((BottomColorB - (ActualColorB * (167 - DifRP) / 167))) / 167 * (DifLine));
                            if (GotcolorR == RR && GotcolorG == RG && GotcolorB == RB)
                            {
                                // Matching needs all three channels equal after truncation, so a
                                // typed colour that lies between cells can miss every cell of a
                                // hue.
                                DonePoint = true;
                                RsutM = DifLP;
                                // Grid indices map to bitmap pixels as x = 167 − DifLine and y =
                                // 167 − DifRP, the same mapping slider_ValueChanged uses.
                                RsutX = 167 - DifLine;
                                RsutY = 167 - DifRP;
                                break;
                            }
                        }
                    }
                }
            }
            // A new slider value repaints the shade square through slider_ValueChanged.
            if (slider.Value != RsutM)
            {
                slider.Value = RsutM;
            }

            // Circle's left margin is 14 + 167 − x, and its top is 255 − y in Static or 305 − y
            // otherwise. A pure hue at full level, x 0 and y 167, lands at 181, 88 in Static.
            if (StaticR.IsChecked.Value)
            {
                Circle.Margin = new Thickness(14 + 167 - RsutX, 255 - RsutY, 0, 0);
            }
            else
            {
                Circle.Margin = new Thickness(14 + 167 - RsutX, 305 - RsutY, 0, 0);
            }
        }

        /// <summary>
        /// Repaints the shade square for the hue at slider.Value and shows it as colorbg's
        /// background. slider.Value must stay within 0..216, the range of colorarray triples. The
        /// new colour goes to RGBText only when the pointer is over the slider, that is, while the
        /// user drags it, so changes made by FindColorPoint leave the text alone.
        /// </summary>
        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double ActualColorR, ActualColorG, ActualColorB;
            double BottomColorR = 255;
            double BottomColorG = 255;
            double BottomColorB = 255;
            // (int) truncates, so 12.7 reads hue 12 at colorarray[36..38].
            ActualColorR = (double)colorarray[(int)slider.Value * 3];
            ActualColorG = (double)colorarray[(int)slider.Value * 3 + 1];
            ActualColorB = (double)colorarray[(int)slider.Value * 3 + 2];
            for (int DifRP = 0; DifRP < 168; DifRP++)
            {
                BottomColorR = 255 * ((double)(167 - DifRP) / 167);
                BottomColorG = 255 * ((double)(167 - DifRP) / 167);
                BottomColorB = 255 * ((double)(167 - DifRP) / 167);
                for (int DifLine = 0; DifLine < 168; DifLine++)
                {
                    // Pixel (167 − DifLine, 167 − DifRP) gets the same truncated value
                    // FindColorPoint computes, so the search and the picture agree cell for cell.
                    // Every one of the 28 224 pixels is written per repaint.
                    ColorBitmap1.SetPixel(167 - DifLine, 167 - DifRP, System.Drawing.Color.FromArgb(255,
                        (int)(BottomColorR - ((BottomColorR - (ActualColorR * (167 - DifRP) / 167))) / 167 * (DifLine)),
                        (int)(BottomColorG - ((BottomColorG - (ActualColorG * (167 - DifRP) / 167))) / 167 * (DifLine)),
                        (int)(BottomColorB - ((BottomColorB - (ActualColorB * (167 - DifRP) / 167))) / 167 * (DifLine))));
                }
            }
            ImageBrush backBrush = new ImageBrush();
            // GetHbitmap allocates a GDI bitmap. CreateBitmapSourceFromHBitmap makes a WPF copy of
            // it, after which DeleteObject releases the handle, so repeated slider moves do not
            // pile up GDI objects.
            IntPtr hBitmap = ColorBitmap1.GetHbitmap();
            backBrush.ImageSource = (System.Windows.Media.ImageSource)System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                hBitmap,IntPtr.Zero,Int32Rect.Empty,BitmapSizeOptions.FromEmptyOptions());
            DeleteObject(hBitmap);
            colorbg.Background = backBrush;
            backBrush = null;
            // Writes the pure hue as six hex digits, which RGBText_TextChanged turns into a
            // PathColor call.
            if (slider.IsMouseOver)
            {
                RGBText.Text = string.Format("{0:X2}", (int)(ActualColorR)) + string.Format("{0:X2}", (int)(ActualColorG)) + string.Format("{0:X2}", (int)(ActualColorB));
            }
        }

        /// <summary>
        /// While the left button is held over the square, tracks the pixel under the pointer. It
        /// clamps the position, reads that pixel of ColorBitmap1 into RGBText, which applies it
        /// through RGBText_TextChanged, and moves Circle.
        /// </summary>
        private void colorbg_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Point getp = Mouse.GetPosition(colorbg);
                // Negative positions are pulled to 0, so GetPixel never gets a negative index when
                // the pointer is dragged past the top or left edge.
                if (getp.X < 0)
                {
                    getp.X = 0;
                }
                if (getp.Y < 0)
                {
                    getp.Y = 0;
                }
                if (getp.X >= 217)
                {
                    getp.X = 217;
                }
                if (getp.Y >= 218)
                {
                    getp.Y = 218 - 1;
                }
                // Reads one pixel three times, once per channel, and joins the channels as RRGGBB
                // hex.
                RGBText.Text = string.Format("{0:X2}", ColorBitmap1.GetPixel((int)(getp.X), (int)(getp.Y)).R) +
                 string.Format("{0:X2}", ColorBitmap1.GetPixel((int)(getp.X), (int)(getp.Y)).G) +
                              string.Format("{0:X2}", ColorBitmap1.GetPixel((int)(getp.X), (int)(getp.Y)).B);
                // Circle is hidden during the drag, and PreviewMouseLeftButtonUp sets its final
                // place with the offset for the current mode.
                Circle.Margin = new Thickness(14 + 167 - getp.X, 305 - getp.Y, 0, 0);
			}
		}

		/// <summary>
		/// Hides Circle for the duration of a click or drag; PreviewMouseLeftButtonUp or MouseLeave
		/// shows it again.
		/// </summary>
		private void colorbg_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
            Circle.Visibility = Visibility.Hidden;
		}

		/// <summary>
		/// Finishes a click on the square: reads the clamped pixel into RGBText, places Circle with
		/// the top offset for the current mode (255 in Static, 305 otherwise) and shows it.
		/// </summary>
		private void colorbg_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{

            Point getp = Mouse.GetPosition(colorbg);
            if (getp.X < 0)
            {
                getp.X = 0;
            }
            if (getp.Y < 0)
            {
                getp.Y = 0;
            }
            if (getp.X >= 217)
            {
                getp.X = 217;
            }
            if (getp.Y >= 218)
            {
                getp.Y = 218 - 1;
            }
            RGBText.Text = string.Format("{0:X2}", ColorBitmap1.GetPixel((int)(getp.X), (int)(getp.Y)).R) +
             string.Format("{0:X2}", ColorBitmap1.GetPixel((int)(getp.X), (int)(getp.Y)).G) +
                          string.Format("{0:X2}", ColorBitmap1.GetPixel((int)(getp.X), (int)(getp.Y)).B);
            // Same placement rule as FindColorPoint, so a click and a typed colour put Circle at
            // the same spot for the same pixel.
            if (StaticR.IsChecked.Value)
            {
                Circle.Margin = new Thickness(14 + 167 - getp.X, 255 - getp.Y, 0, 0);
            }
            else
            {
                Circle.Margin = new Thickness(14 + 167 - getp.X, 305 - getp.Y, 0, 0);
            }
            Circle.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows Circle again if the pointer leaves the square while Circle is hidden.
        /// </summary>
        private void colorbg_MouseLeave(object sender, MouseEventArgs e)
        {
            Circle.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Applies one colour to the zone being edited. In Static it replaces slot 1, in Pulse it
        /// replaces the slot whose C1..C8 radio is checked, and in Off or Spectrum no byte changes.
        /// It then repaints the zone preview and its radio, redraws the pulse bar and moves the
        /// picker unless the user is on the hue slider. Finally it sends offsets 19..90 with
        /// CommandDelay 0.
        /// </summary>
        private void PathColor(byte R, byte G, byte B)
        {
            if (StaticR.IsChecked.Value)
            {
                if (LOGOB.IsChecked.Value)
                {
                    Data[BaseAddress + 22] = R;
                    Data[BaseAddress + 23] = G;
                    Data[BaseAddress + 24] = B;
                }
                else if (WheelB.IsChecked.Value)
                {
                    Data[BaseAddress + 49] = R;
                    Data[BaseAddress + 50] = G;
                    Data[BaseAddress + 51] = B;
                }
                else if (LeftB.IsChecked.Value)
                {
                    Data[BaseAddress + 76] = R;
                    Data[BaseAddress + 77] = G;
                    Data[BaseAddress + 78] = B;
                }
            }
            else if (PulseR.IsChecked.Value)
            {
                if (LOGOB.IsChecked.Value)
                {
                    // Slot k of LOGO starts at 22 + 3 × (k − 1), so C4 writes 31..33.
                    if (C1.IsChecked.Value)
                    {
                        Data[BaseAddress + 22] = R;
                        Data[BaseAddress + 23] = G;
                        Data[BaseAddress + 24] = B;
                    }
                    else if (C2.IsChecked.Value)
                    {
                        Data[BaseAddress + 25] = R;
                        Data[BaseAddress + 26] = G;
                        Data[BaseAddress + 27] = B;
                    }
                    else if (C3.IsChecked.Value)
                    {
                        Data[BaseAddress + 28] = R;
                        Data[BaseAddress + 29] = G;
                        Data[BaseAddress + 30] = B;
                    }
                    else if (C4.IsChecked.Value)
                    {
                        Data[BaseAddress + 31] = R;
                        Data[BaseAddress + 32] = G;
                        Data[BaseAddress + 33] = B;
                    }
                    else if (C5.IsChecked.Value)
                    {
                        Data[BaseAddress + 34] = R;
                        Data[BaseAddress + 35] = G;
                        Data[BaseAddress + 36] = B;
                    }
                    else if (C6.IsChecked.Value)
                    {
                        Data[BaseAddress + 37] = R;
                        Data[BaseAddress + 38] = G;
                        Data[BaseAddress + 39] = B;
                    }
                    else if (C7.IsChecked.Value)
                    {
                        Data[BaseAddress + 40] = R;
                        Data[BaseAddress + 41] = G;
                        Data[BaseAddress + 42] = B;
                    }
                    else if (C8.IsChecked.Value)
                    {
                        Data[BaseAddress + 43] = R;
                        Data[BaseAddress + 44] = G;
                        Data[BaseAddress + 45] = B;
                    }
                }
                else if (WheelB.IsChecked.Value)
                {
                    // The Wheel slots start at 49, so C4 writes 58..60.
                    if (C1.IsChecked.Value)
                    {
                        Data[BaseAddress + 49] = R;
                        Data[BaseAddress + 50] = G;
                        Data[BaseAddress + 51] = B;
                    }
                    else if (C2.IsChecked.Value)
                    {
                        Data[BaseAddress + 52] = R;
                        Data[BaseAddress + 53] = G;
                        Data[BaseAddress + 54] = B;
                    }
                    else if (C3.IsChecked.Value)
                    {
                        Data[BaseAddress + 55] = R;
                        Data[BaseAddress + 56] = G;
                        Data[BaseAddress + 57] = B;
                    }
                    else if (C4.IsChecked.Value)
                    {
                        Data[BaseAddress + 58] = R;
                        Data[BaseAddress + 59] = G;
                        Data[BaseAddress + 60] = B;
                    }
                    else if (C5.IsChecked.Value)
                    {
                        Data[BaseAddress + 61] = R;
                        Data[BaseAddress + 62] = G;
                        Data[BaseAddress + 63] = B;
                    }
                    else if (C6.IsChecked.Value)
                    {
                        Data[BaseAddress + 64] = R;
                        Data[BaseAddress + 65] = G;
                        Data[BaseAddress + 66] = B;
                    }
                    else if (C7.IsChecked.Value)
                    {
                        Data[BaseAddress + 67] = R;
                        Data[BaseAddress + 68] = G;
                        Data[BaseAddress + 69] = B;
                    }
                    else if (C8.IsChecked.Value)
                    {
                        Data[BaseAddress + 70] = R;
                        Data[BaseAddress + 71] = G;
                        Data[BaseAddress + 72] = B;
                    }
                }
                else if (LeftB.IsChecked.Value)
                {
                    // The Left slots start at 76, so C8 writes 97..99.
                    if (C1.IsChecked.Value)
                    {
                        Data[BaseAddress + 76] = R;
                        Data[BaseAddress + 77] = G;
                        Data[BaseAddress + 78] = B;
                    }
                    else if (C2.IsChecked.Value)
                    {
                        Data[BaseAddress + 79] = R;
                        Data[BaseAddress + 80] = G;
                        Data[BaseAddress + 81] = B;
                    }
                    else if (C3.IsChecked.Value)
                    {
                        Data[BaseAddress + 82] = R;
                        Data[BaseAddress + 83] = G;
                        Data[BaseAddress + 84] = B;
                    }
                    else if (C4.IsChecked.Value)
                    {
                        Data[BaseAddress + 85] = R;
                        Data[BaseAddress + 86] = G;
                        Data[BaseAddress + 87] = B;
                    }
                    else if (C5.IsChecked.Value)
                    {
                        Data[BaseAddress + 88] = R;
                        Data[BaseAddress + 89] = G;
                        Data[BaseAddress + 90] = B;
                    }
                    else if (C6.IsChecked.Value)
                    {
                        Data[BaseAddress + 91] = R;
                        Data[BaseAddress + 92] = G;
                        Data[BaseAddress + 93] = B;
                    }
                    else if (C7.IsChecked.Value)
                    {
                        Data[BaseAddress + 94] = R;
                        Data[BaseAddress + 95] = G;
                        Data[BaseAddress + 96] = B;
                    }
                    else if (C8.IsChecked.Value)
                    {
                        Data[BaseAddress + 97] = R;
                        Data[BaseAddress + 98] = G;
                        Data[BaseAddress + 99] = B;
                    }
                }
            }
            // The preview and the zone radio both take the new colour even when no byte was
            // written, for example in Spectrum.
            if (LOGOB.IsChecked.Value)
            {
                LOGO.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                LOGOB.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                ShowCustomPulse(21);
            }
            else if (WheelB.IsChecked.Value)
            {
                Wheel.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                WheelB.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                ShowCustomPulse(48);
            }
            else if (LeftB.IsChecked.Value)
            {
                Left.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                LeftB.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                ShowCustomPulse(75);
            }
            // Skipped while the pointer is over the hue slider, because FindColorPoint would set
            // slider.Value and work against the user's drag.
            if (!slider.IsMouseOver)
            {
                FindColorPoint(R, G, B);
            }

            // CommandDelay 0 is the lowest delay used in this class, for a burst that runs on
            // every picker move and keystroke.
            MainPage.Define.CommandDelay = 0;
            for (int i = 19; i < 19 + 72; i++)
            {
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)(i), Data[BaseAddress + i] },
                    MainPage.Define.MouseDevice, 9);
            }
            MainPage.Define.CommandDelay = 10;
            OK.IsEnabled = true;
        }

        /// <summary>
        /// Parses the hex box into RText, GText and BText and applies the colour. Missing digits
        /// leave channels unchanged: ABC gives R 171 and G 12 and keeps B. More than six digits
        /// match no case and keep all three. Any exception resets the box to 000000, which runs
        /// this handler again and applies black.
        /// </summary>
        private void RGBText_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox thisText = (TextBox)sender;
            try
            {
                // This handler is detached while the non-hex characters are stripped, so rewriting
                // Text does not re-enter it.
                thisText.TextChanged -= RGBText_TextChanged;
                thisText.Text = new System.Text.RegularExpressions.Regex("[^A-Fa-f0-9]").Replace(thisText.Text, "");
                thisText.TextChanged += RGBText_TextChanged;
                // The decimal boxes' handler is detached while they are filled, so each box does
                // not call PathColor on its own.
                RText.TextChanged -= RText_TextChanged;
                GText.TextChanged -= RText_TextChanged;
                BText.TextChanged -= RText_TextChanged;
                // Length 0 sets all three channels to 0, and each further pair of hex digits fills
                // the next channel.
                switch (thisText.Text.Length)
                {
                    case 0: RText.Text = "0"; GText.Text = "0"; BText.Text = "0"; break;
                    // A single digit is read as a whole channel, so A gives R 10.
                    case 1: RText.Text = Convert.ToByte(thisText.Text.Substring(0, 1), 16).ToString(); break;
                    case 2: RText.Text = Convert.ToByte(thisText.Text.Substring(0, 2), 16).ToString(); break;
                    // With three digits the third one alone becomes G, so ABC gives G 0xC = 12.
                    case 3: RText.Text = Convert.ToByte(thisText.Text.Substring(0, 2), 16).ToString(); GText.Text = Convert.ToByte(thisText.Text.Substring(2, 1), 16).ToString(); break;
                    case 4: RText.Text = Convert.ToByte(thisText.Text.Substring(0, 2), 16).ToString(); GText.Text = Convert.ToByte(thisText.Text.Substring(2, 2), 16).ToString(); break;
                    case 5: RText.Text = Convert.ToByte(thisText.Text.Substring(0, 2), 16).ToString(); GText.Text = Convert.ToByte(thisText.Text.Substring(2, 2), 16).ToString(); BText.Text = Convert.ToByte(thisText.Text.Substring(4, 1), 16).ToString(); break;
                    case 6: RText.Text = Convert.ToByte(thisText.Text.Substring(0, 2), 16).ToString(); GText.Text = Convert.ToByte(thisText.Text.Substring(2, 2), 16).ToString(); BText.Text = Convert.ToByte(thisText.Text.Substring(4, 2), 16).ToString(); break;
                }
                RText.TextChanged += RText_TextChanged;
                GText.TextChanged += RText_TextChanged;
                BText.TextChanged += RText_TextChanged;
                // The decimal texts are at most 255, because they come from at most two hex digits
                // or from earlier values.
                PathColor(Convert.ToByte(RText.Text), Convert.ToByte(GText.Text), Convert.ToByte(BText.Text));
            }
            catch (Exception)
            {
                // Setting 000000 re-raises TextChanged, and that pass applies black.
                thisText.Text = "000000";
            }
        }

        /// <summary>
        /// Shared TextChanged handler for RText, GText and BText that works only while the window
        /// is active. Non-digits are stripped, then Convert.ToByte throws on an empty box or a
        /// value above 255, and the catch resets the sender to 0, which re-enters this handler.
        /// Afterwards the hex box is rebuilt, which runs RGBText_TextChanged. Typing 300 in RText,
        /// for example, overflows and becomes 0.
        /// </summary>
        private void RText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (IsActive)
            {
                TextBox thisText = (TextBox)sender;
                try
                {
                    // Rewriting Text re-enters this handler once. The inner pass sees only digits
                    // and applies the colour before this one continues.
                    thisText.Text = new System.Text.RegularExpressions.Regex("[^0-9]").Replace(thisText.Text, "");
                    PathColor(Convert.ToByte(RText.Text), Convert.ToByte(GText.Text), Convert.ToByte(BText.Text));
                    RGBText.Text = string.Format("{0:X2}", Convert.ToByte(RText.Text)) + string.Format("{0:X2}", Convert.ToByte(GText.Text)) + string.Format("{0:X2}", Convert.ToByte(BText.Text));
                }
                catch (Exception)
                {
                    // Setting 0 re-enters this handler with a valid value.
                    thisText.Text = "0";
                }
                // Rebuilt after the catch as well, so the hex box matches the decimal boxes even
                // after a reset to 0.
                RGBText.Text = string.Format("{0:X2}", Convert.ToByte(RText.Text)) + string.Format("{0:X2}", Convert.ToByte(GText.Text)) + string.Format("{0:X2}", Convert.ToByte(BText.Text));
            }
		}
		
        /// <summary>
        /// Keeps STime to digits only. The minutes are converted and stored only when OK is
        /// pressed, and any change enables OK.
        /// </summary>
        private void STime_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox thisText = (TextBox)sender;
            try
            {
                // Rewriting Text re-raises TextChanged once, and that pass finds nothing left to
                // strip.
                thisText.Text = new System.Text.RegularExpressions.Regex("[^0-9]").Replace(thisText.Text, "");
            }
            catch (Exception)
            {
                thisText.Text = "1";
            }
            // OK is enabled even when stripping left the box empty; OK then treats empty as 1
            // minute.
            OK.IsEnabled = true;
        }

		/// <summary>
		/// Hover preview that shows the Wheel link line while the pointer is over WheelB. When
		/// WheelB is already checked the line is left as LOGOB_Checked set it.
		/// </summary>
		private void WheelB_MouseEnter(object sender, MouseEventArgs e)
		{
			if (!WheelB.IsChecked.Value)
			{
				MainPage.LabelSet.BackGround(LinkI, new Uri("pack://application:,,,/Resources/L10MAIR/LightWheelLine.png"), Color1);
			}
		}

		/// <summary>
		/// Clears the line on leave only when WheelB is not checked, so the checked zone keeps its
		/// line.
		/// </summary>
		private void WheelB_MouseLeave(object sender, MouseEventArgs e)
		{
			if (!WheelB.IsChecked.Value)
			{
				LinkI.Background = null;
			}
		}

		/// <summary>
		/// Hover preview of the LOGO link line in LinkII while LOGOB is not checked.
		/// </summary>
		private void LOGOB_MouseEnter(object sender, MouseEventArgs e)
		{
			if (!LOGOB.IsChecked.Value)
			{
				MainPage.LabelSet.BackGround(LinkII, new Uri("pack://application:,,,/Resources/L10MAIR/LightLogoLine.png"), Color1);
			}
		}

		/// <summary>
		/// Removes the LOGO line on leave unless LOGOB is the checked zone.
		/// </summary>
		private void LOGOB_MouseLeave(object sender, MouseEventArgs e)
		{
			if (!LOGOB.IsChecked.Value)
			{
				LinkII.Background = null;
			}
		}
		
		/// <summary>
		/// Checked handler shared by the three zone radios WheelB, LOGOB and LeftB, picked by Name.
		/// It gives the radio either an image, when the mode byte's low hex digit is 4, or its
		/// first slot colour. It then shows the zone's link line and loads the zone into the shared
		/// controls. It works only while the window is active.
		/// </summary>
		private void LOGOB_Checked(object sender, RoutedEventArgs e)
		{
			if (IsActive)
			{
                if (((RadioButton)sender).Name == "WheelB")
                {
                    // Tests the second hex digit: 0x04 formats as 04 and gives 4, and 0x14 would
                    // match as well.
                    if (string.Format("{0:X2}", Data[BaseAddress + 46]).Substring(1, 1) == "4")
                    {
                        MainPage.LabelSet.BackGround(WheelB, new Uri("pack://application:,,,/Resources/WL10M/ill.png"));
                    }
                    else
                    {
                        WheelB.Background = new SolidColorBrush(Color.FromRgb(Data[BaseAddress + 49], Data[BaseAddress + 50], Data[BaseAddress + 51]));
                    }
                    // The link line stays on after the pointer leaves, because WheelB_MouseLeave
                    // clears it only when WheelB is not checked.
                    MainPage.LabelSet.BackGround(LinkI, new Uri("pack://application:,,,/Resources/L10MAIR/LightWheelLine.png"), Color1);
                    // initWheel loads the Wheel values into the shared controls, which otherwise
                    // still show the previous zone.
                    initWheel();
                }
                if (((RadioButton)sender).Name == "LOGOB")
                {
                    if (string.Format("{0:X2}", Data[BaseAddress + 19]).Substring(1, 1) == "4")
                    {
                        MainPage.LabelSet.BackGround(LOGOB, new Uri("pack://application:,,,/Resources/WL10M/ill.png"));
                    }
                    else
                    {
                        LOGOB.Background = new SolidColorBrush(Color.FromRgb(Data[BaseAddress + 22], Data[BaseAddress + 23], Data[BaseAddress + 24]));
                    }
                    MainPage.LabelSet.BackGround(LinkII, new Uri("pack://application:,,,/Resources/L10MAIR/LightLogoLine.png"), Color1);
                    // initLogo reloads LOGO's mode, sliders, colour text and picker.
                    initLogo();
                }
                if (((RadioButton)sender).Name == "LeftB")
                {
                    if (string.Format("{0:X2}", Data[BaseAddress + 73]).Substring(1, 1) == "4")
                    {
                        MainPage.LabelSet.BackGround(LeftB, new Uri("pack://application:,,,/Resources/WL10M/ill.png"));
                    }
                    else
                    {
                        LeftB.Background = new SolidColorBrush(Color.FromRgb(Data[BaseAddress + 76], Data[BaseAddress + 77], Data[BaseAddress + 78]));
                    }
                    MainPage.LabelSet.BackGround(LinkIII, new Uri("pack://application:,,,/Resources/L10MAIR/LightLeftLine.png"), Color1);
                    initLeft();
                }
            }
		}

		/// <summary>
		/// Removes the link line of whichever zone radio lost its check.
		/// </summary>
		private void LOGOB_Unchecked(object sender, RoutedEventArgs e)
		{
			if (((RadioButton)sender).Name == "WheelB")
			{
				LinkI.Background = null;
			}
            if (((RadioButton)sender).Name == "LOGOB")
			{
				LinkII.Background = null;
			}
            if (((RadioButton)sender).Name == "LeftB")
            {
                LinkIII.Background = null;
            }
        }

        /// <summary>
        /// Hover preview of the Left link line in LinkIII while LeftB is not checked.
        /// </summary>
        private void LeftB_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!LeftB.IsChecked.Value)
            {
                MainPage.LabelSet.BackGround(LinkIII, new Uri("pack://application:,,,/Resources/L10MAIR/LightLeftLine.png"), Color1);
            }
        }

        /// <summary>
        /// Removes the Left line on leave unless LeftB is the checked zone.
        /// </summary>
        private void LeftB_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!LeftB.IsChecked.Value)
            {
                LinkIII.Background = null;
            }
        }

        /// <summary>
        /// Stops the preview timer so no tick repaints controls of the closing window.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ShowLEDMode.Stop();
        }

        /// <summary>
        /// Runs once the window has a handle. It installs WndProc for reload messages, disables OK
        /// and starts the preview timer.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The hook needs the window handle, which exists at Loaded but not in the constructor.
            HwndSource hwndSource = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            hwndSource.AddHook(WndProc);
            // OK is disabled here, after initData ran in the constructor, so changes made while
            // the controls were being filled do not leave it enabled.
            OK.IsEnabled = false;
            // The timer's interval already holds the value set when SpeedSlider was loaded from
            // the profile.
            ShowLEDMode.Start();
        }
    }
}
