/*
 * Edits the lighting of one device profile inside a dialog. Two targets, chosen with the LOGOB and
 * WheelB radios, each own a mode byte, a brightness byte, a colour count and eight RGB slots
 * inside the 256-byte block at BaseAddress of the working copy Data. The mode, speed and
 * brightness controls are shared between the two targets. Control handlers write into Data, and
 * most send profile offsets to the device at once with SetFeature. OK copies Data into
 * EEPROM.EEPROMAddress.ProfileData and CANCEL resends the bytes held there. A DispatcherTimer
 * animates the swatches, and a hue slider and square picker, linked through RGBText and the R, G,
 * B boxes, supply colours.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Windows.Media.Animation;
using System.Drawing;
using System.Drawing.Drawing2D;
using PritaTix.Properties;
using System.Windows.Threading;
using Color = System.Windows.Media.Color;
using Point = System.Windows.Point;

namespace PritaTix.WindowControl.VENTUSXOP
{
    /// <summary>
    /// LightOption.xaml 的互動邏輯
    /// </summary>
    public partial class LightOption
    {
        /// <summary>
        /// WindowMouseXY holds the last pointer position over the window. Window_MouseMove updates
        /// it and Window_MouseLeftButtonDown reads it to decide whether a press may drag the
        /// window. It starts at (0,0), which lies inside the drag strip. Color1 is the white brush
        /// passed with each hover image to MainPage.LabelSet.BackGround.
        /// </summary>
        private Point WindowMouseXY = new Point(0, 0); SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        private void PathUIString()
        {
            MainPage.Functions.PathUIString(MainG.Children);
        }
        /// <summary>
        /// Start of the current profile's 256-byte block in Data. Profile 2 gives 512, so the logo
        /// mode at offset 25 is read at index 537. It is set here from MainPage.Define.NowProfile
        /// and set again in initData, so a profile switch followed by a reload moves every later
        /// read and write. Commands sent to the device carry only the offset inside the block,
        /// never this sum.
        /// </summary>
        private int BaseAddress = 256 * (MainPage.Define.NowProfile);
        /// <summary>
        /// Square 168×168 picker image for the current hue. slider_ValueChanged rebuilds it pixel
        /// by pixel and shows it through colorbg, and the mouse-up handler samples it to read the
        /// colour under the pointer.
        /// </summary>
        Bitmap ColorBitmap1 = new Bitmap(168, 168);
        /// <summary>
        /// GDI release for the handle returned by Bitmap.GetHbitmap. slider_ValueChanged calls it
        /// after each conversion, because that handle belongs to GDI and is not reclaimed by the
        /// garbage collector.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
        /// <summary>
        /// Flat R,G,B triplets for the 217 hue columns sampled in the constructor; hue n sits at
        /// index 3n. FindColorPoint scans it to map a stored colour back to a slider position, so
        /// it must be filled before the first initData.
        /// </summary>
        byte[] colorarray = new byte[217 * 3];
        //===============跑馬燈========================
        DispatcherTimer ShowLEDMode = new DispatcherTimer();
        /// <summary>
        /// Data is the editable copy of the whole profile array: handlers write to it and every
        /// command reads from it. RawData receives the same bytes in initData.
        /// </summary>
        byte[] Data, RawData;
        /// <summary>
        /// Animation state for ShowLEDMode_Tick. LEDCount ramps from 0 up to 62 and back to 0.
        /// LEDLoop picks one of six spectrum phases (0 to 5). LEDstep picks which of the eight
        /// pulse colour slots (0 to 7) is shown.
        /// </summary>
        private byte LEDCount, LEDLoop, LEDstep;
        /// <summary>
        /// True while LEDCount is rising; the tick flips it at the top and at the bottom of the
        /// ramp.
        /// </summary>
        bool LedReverse = true;
        /// <summary>
        /// Builds the dialog from a whole profile array, which initData copies, so edits made here
        /// do not change the caller's array. Order matters: the controls must exist before the tick
        /// handler or initData touch them, and colorarray must be filled before initData, whose
        /// initLogo call runs FindColorPoint over it.
        /// </summary>
        public LightOption(byte[] Profile)
        {
            InitializeComponent();
            // The timer is only wired here. Window_Loaded starts it, Window_Closing stops it, and
            // its Interval comes from SpeedSlider_ValueChanged.
            ShowLEDMode.Tick += new EventHandler(ShowLEDMode_Tick);

            // Reads x = 0..216 at y = 2 of the colorbar strip, so hue n fills colorarray[3n],
            // [3n+1] and [3n+2]. slider_ValueChanged reads the same row, so a slider index and an
            // array index name the same hue.
            for (int i = 0; i < 217; i++)
            {
                colorarray[i * 3] = Properties.Resources.colorbar.GetPixel(i, 2).R;
                colorarray[i * 3 + 1] = Properties.Resources.colorbar.GetPixel(i, 2).G;
                colorarray[i * 3 + 2] = Properties.Resources.colorbar.GetPixel(i, 2).B;
            }
            PathUIString();
            // Loads the profile last, once the UI and the hue table are ready; this sets Data and
            // BaseAddress and fills the controls from the logo settings.
            initData(Profile);
        }

        /// <summary>
        /// Runs on each timer tick. It repaints the logo swatches (LOGO, LOGOB) and then the wheel
        /// swatches (Wheel, WheelB) from each target's mode byte, then advances the shared ramp.
        /// Both targets read the same LEDCount, LEDLoop and LEDstep, so their animations stay in
        /// step. Modes other than 0, 1, 2 and 4 match no case and leave that target's swatch as it
        /// was.
        /// </summary>
        private void ShowLEDMode_Tick(object sender, EventArgs e)
        {
            //Body
            switch (Data[25 + BaseAddress])
            {
                // Mode 0 paints black, whatever colours are stored.
                case 0:
                    LOGO.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    LOGOB.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    break;
                // Mode 1 shows the first colour slot, offsets 28 to 30, at full strength with no
                // animation.
                case 1:
                    LOGO.Background = new SolidColorBrush(Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]));
                    LOGOB.Background = new SolidColorBrush(Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]));
                    break;
                // Mode 2 shows colour slot LEDstep, at offset 28 + 3·LEDstep, scaled by
                // LEDCount/62. With slot 0 = (200, 100, 0) and LEDCount = 31, each channel is
                // halved to (100, 50, 0). At 62 the slot is full and at 0 it is black, so each
                // slot fades in and out once before LEDstep moves on.
                case 2:
                    LOGO.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(Data[28 + BaseAddress + 3 * LEDstep] * (LEDCount / 62.0)), (byte)(Data[29 + BaseAddress + 3 * LEDstep] * (LEDCount / 62.0)), (byte)(Data[30 + BaseAddress + 3 * LEDstep] * (LEDCount / 62.0))));
                    LOGOB.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(Data[28 + BaseAddress + 3 * LEDstep] * (LEDCount / 62.0)), (byte)(Data[29 + BaseAddress + 3 * LEDstep] * (LEDCount / 62.0)), (byte)(Data[30 + BaseAddress + 3 * LEDstep] * (LEDCount / 62.0))));
                    break;
                // Mode 4 is a fixed hue cycle that ignores the stored colours. One channel follows
                // 255·LEDCount/62 while the other two are held at 0 or 255 according to LEDLoop.
                // The phases run: red to magenta (blue rises), magenta to blue (red falls), blue
                // to cyan (green rises), cyan to green (blue falls), green to yellow (red rises),
                // yellow to red (green falls).
                case 4:
                    switch (LEDLoop)
                    {
                        // Worked value: in phase 0 at LEDCount 31 the colour is (255, 0, 127),
                        // because 255·31/62 = 127.5 truncates to 127.
                        case 0:
                            LOGO.Background = new SolidColorBrush(Color.FromArgb(255, 255, 0, (byte)(255.0 * (LEDCount / 62.0))));
                            LOGOB.Background = new SolidColorBrush(Color.FromArgb(255, 255, 0, (byte)(255.0 * (LEDCount / 62.0))));
                            break;
                        case 1:
                            LOGO.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(255.0 * (LEDCount / 62.0)), 0, 255));
                            LOGOB.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(255.0 * (LEDCount / 62.0)), 0, 255));
                            break;
                        case 2:
                            LOGO.Background = new SolidColorBrush(Color.FromArgb(255, 0, (byte)(255.0 * (LEDCount / 62.0)), 255));
                            LOGOB.Background = new SolidColorBrush(Color.FromArgb(255, 0, (byte)(255.0 * (LEDCount / 62.0)), 255));
                            break;
                        // Phases 1, 3 and 5 fall on the descending half of the ramp, so their
                        // changing channel goes from 255 down to 0.
                        case 3:
                            LOGO.Background = new SolidColorBrush(Color.FromArgb(255, 0, 255, (byte)(255.0 * (LEDCount / 62.0))));
                            LOGOB.Background = new SolidColorBrush(Color.FromArgb(255, 0, 255, (byte)(255.0 * (LEDCount / 62.0))));
                            break;
                        case 4:
                            LOGO.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(255.0 * (LEDCount / 62.0)), 255, 0));
                            LOGOB.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(255.0 * (LEDCount / 62.0)), 255, 0));
                            break;
                        case 5:
                            LOGO.Background = new SolidColorBrush(Color.FromArgb(255, 255, (byte)(255.0 * (LEDCount / 62.0)), 0));
                            LOGOB.Background = new SolidColorBrush(Color.FromArgb(255, 255, (byte)(255.0 * (LEDCount / 62.0)), 0));
                            break;
                    }
                    break;
            }
            //Wheel
            switch (Data[52 + BaseAddress])
            {
                // The wheel block mirrors the logo block, with its mode at offset 52 and its
                // colour slots from offset 55. It reads the same counters, so when the wheel and
                // the logo are both in mode 4 they show the same colour on every tick.
                case 0:
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    WheelB.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    break;
                case 1:
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]));
                    WheelB.Background = new SolidColorBrush(Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]));
                    break;
                // Wheel pulse walks the wheel slots with the same LEDstep, at offset 55 +
                // 3·LEDstep, reaching 76..78 at step 7.
                case 2:
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(Data[55 + BaseAddress + 3 * LEDstep] * (LEDCount / 62.0)), (byte)(Data[56 + BaseAddress + 3 * LEDstep] * (LEDCount / 62.0)), (byte)(Data[57 + BaseAddress + 3 * LEDstep] * (LEDCount / 62.0))));
                    WheelB.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(Data[55 + BaseAddress + 3 * LEDstep] * (LEDCount / 62.0)), (byte)(Data[56 + BaseAddress + 3 * LEDstep] * (LEDCount / 62.0)), (byte)(Data[57 + BaseAddress + 3 * LEDstep] * (LEDCount / 62.0))));
                    break;
                // Wheel spectrum uses the same phase table and counters as the logo block above.
                case 4:
                    switch (LEDLoop)
                    {
                        case 0:
                            Wheel.Background = new SolidColorBrush(Color.FromArgb(255, 255, 0, (byte)(255.0 * (LEDCount / 62.0))));
                            WheelB.Background = new SolidColorBrush(Color.FromArgb(255, 255, 0, (byte)(255.0 * (LEDCount / 62.0))));
                            break;
                        case 1:
                            Wheel.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(255.0 * (LEDCount / 62.0)), 0, 255));
                            WheelB.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(255.0 * (LEDCount / 62.0)), 0, 255));
                            break;
                        case 2:
                            Wheel.Background = new SolidColorBrush(Color.FromArgb(255, 0, (byte)(255.0 * (LEDCount / 62.0)), 255));
                            WheelB.Background = new SolidColorBrush(Color.FromArgb(255, 0, (byte)(255.0 * (LEDCount / 62.0)), 255));
                            break;
                        case 3:
                            Wheel.Background = new SolidColorBrush(Color.FromArgb(255, 0, 255, (byte)(255.0 * (LEDCount / 62.0))));
                            WheelB.Background = new SolidColorBrush(Color.FromArgb(255, 0, 255, (byte)(255.0 * (LEDCount / 62.0))));
                            break;
                        case 4:
                            Wheel.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(255.0 * (LEDCount / 62.0)), 255, 0));
                            WheelB.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(255.0 * (LEDCount / 62.0)), 255, 0));
                            break;
                        case 5:
                            Wheel.Background = new SolidColorBrush(Color.FromArgb(255, 255, (byte)(255.0 * (LEDCount / 62.0)), 0));
                            WheelB.Background = new SolidColorBrush(Color.FromArgb(255, 255, (byte)(255.0 * (LEDCount / 62.0)), 0));
                            break;
                    }
                    break;
            }

            // Advances the spectrum phase only at the ramp ends. Even phases end when LEDCount
            // reads 61 on the way up, odd phases end when it reads 0 on the way down, and phase 5
            // wraps to 0. The check uses the value shown this tick, before the count moves below,
            // so one phase covers one half of the ramp. It runs in every mode, so a target
            // switched to mode 4 joins the cycle at the current phase.
            switch (LEDLoop)
            {
                case 0:
                    if (LEDCount == 61)
                        LEDLoop++;
                    break;
                case 1:
                    if (LEDCount == 0)
                        LEDLoop++;
                    break;
                case 2:
                    if (LEDCount == 61)
                        LEDLoop++;
                    break;
                case 3:
                    if (LEDCount == 0)
                        LEDLoop++;
                    break;
                case 4:
                    if (LEDCount == 61)
                        LEDLoop++;
                    break;
                // Phase 5 wraps to 0 instead of incrementing, which keeps LEDLoop within the six
                // cases drawn above.
                case 5:
                    if (LEDCount == 0)
                    {
                        LEDLoop = 0;
                    }
                    break;
            }

            // The count climbs by one per tick until it passes 61, so 62 is the top, and then
            // falls back to 0. A full rise and fall takes 124 ticks; at an Interval of 40 ms that
            // is about 5 seconds.
            if (LedReverse)
            {
                LEDCount++;
                if (LEDCount > 61)
                    LedReverse = false;
            }
            else
            {
                // Falling half: the tick that brings the count to 0 also flips the direction and
                // moves to the next pulse slot.
                LEDCount--;
                if (LEDCount == 0)
                {
                    // Each time the ramp bottoms out the pulse slot advances, wrapping after 7, so
                    // every one of the eight slots gets one full fade.
                    LEDstep++;
                    LedReverse = true;
                    if (LEDstep >= 8)
                        LEDstep = 0;
                }
            }

        }

        //點擊資料初始
        private void initData(byte[] Profile)
        {
            // Reloads everything from a profile array. It recomputes BaseAddress from the current
            // profile number, copies the array so edits stay local until OK, paints the wheel
            // swatches, and then fills the shared controls from the logo settings. It runs from
            // the constructor and again from WndProc, and each run discards any unsaved edits in
            // Data.
            BaseAddress = 256 * (MainPage.Define.NowProfile);
            Data = new byte[Profile.Length];
            RawData = new byte[Profile.Length];
            // Byte-by-byte copy into two arrays of the input's length. Later code reads up to
            // BaseAddress + 78, so the array has to reach that far for the current profile.
            for (int i = 0; i < Data.Length; i++)
            {
                Data[i] = Profile[i];
                RawData[i] = Profile[i];
            }
            //滾輪
            switch (Data[52 + BaseAddress])
            {
                // This switch paints only the wheel swatches. Off paints black, and static and
                // pulse both show the first wheel slot (55 to 57) as a still colour.
                case 0:
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    WheelB.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    break;
                case 1:
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]));
                    WheelB.Background = new SolidColorBrush(Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]));
                    break;
                // Pulse shows slot 1 still here; the timer then animates through the slots once it
                // runs.
                case 2:
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]));
                    WheelB.Background = new SolidColorBrush(Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]));
                    break;
                // Modes 3 and 4 leave the wheel swatches as they are in this method.
                case 3:
                    break;
                case 4:

                    break;
            }
            // The shared controls (mode radios, sliders, RGB text) start out describing the logo.
            // initWheel fills them only when WheelB becomes the checked target.
            initLogo();

            // Sleep time is stored at offset 4 (low byte) and offset 5 (high byte) and shown in
            // whole minutes as value·512/1000/60, rounded. For value 117: 117·512 = 59904, /1000 =
            // 59.904, /60 ≈ 0.998, shown as 1. OK_MouseLeftButtonUp converts it back.
            STime.Text = Math.Round(((Data[4 + BaseAddress] + Data[5 + BaseAddress] * 256) * 512) / 1000d / 60d, 0).ToString();
        }
        //光源
        private void initLogo()
        {
            // Points the picker at the first logo slot before the mode switch, so in every mode
            // the hue slider and marker circle match offsets 28 to 30.
            FindColorPoint(Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]);
            // Setting a mode radio's IsChecked raises its Checked event when the value actually
            // changes. Layout and command code can therefore run nested inside this call.
            switch (Data[25 + BaseAddress])
            {
                case 0:
                    Off.IsChecked = true;
                    // Maps the brightness byte 0..255 onto a 0..10 slider: 255/25.5 = 10 and
                    // 102/25.5 = 4. BrightSlider_ValueChanged multiplies back by 25.5.
                    BrightSlider.Value = (Data[26 + BaseAddress] / 25.5);
                    LOGO.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    LOGOB.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    // Off shows 000000. Writing RGBText raises its TextChanged, whose handler
                    // splits the hex into the R, G and B boxes and passes it to PathColor; in Off
                    // mode PathColor only repaints the swatches.
                    RGBText.Text = string.Format("{0:X2}", (int)0) + string.Format("{0:X2}", (int)0) + string.Format("{0:X2}", (int)0);
                    break;
                case 1:
                    StaticR.IsChecked = true;
                    BrightSlider.Value = (Data[26 + BaseAddress] / 25.5);
                    LOGO.Background = new SolidColorBrush(Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]));
                    LOGOB.Background = new SolidColorBrush(Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]));
                    // RGB text is the first slot written as six upper-case hex digits, so (255,
                    // 128, 0) becomes FF8000.
                    RGBText.Text = string.Format("{0:X2}", (int)Data[28 + BaseAddress]) + string.Format("{0:X2}", (int)Data[29 + BaseAddress]) + string.Format("{0:X2}", (int)Data[30 + BaseAddress]);
                    break;
                case 2:
                    PulseR.IsChecked = true;
                    BrightSlider.Value = (Data[26 + BaseAddress] / 25.5);
                    // The pulse speed byte at offset 19 is divided by 3 in integer arithmetic
                    // before the cast, so 20 gives 6, not 6.67. SpeedSlider_ValueChanged stores
                    // value·3 back, and the wheel uses the same byte.
                    SpeedSlider.Value = (double)(Data[19 + BaseAddress] / 3);
                    // Setting the radio false and then true raises a fresh Checked event on
                    // Default or Custom even when it was already checked, so the pulse-type logic
                    // runs again for the loaded profile. A count of 1 at offset 27 picks Default;
                    // any other count picks Custom.
                    if (Data[27 + BaseAddress] == 1)
                    {
                        Default.IsChecked = false;
                        Default.IsChecked = true;
                    }
                    else
                    {
                        Custom.IsChecked = false;
                        Custom.IsChecked = true;
                    }
                    LOGO.Background = new SolidColorBrush(Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]));
                    LOGOB.Background = new SolidColorBrush(Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]));
                    // Displayed cycle length is speed times colour count, so 6 × 3 shows 18.
                    Sec.Content = SpeedSlider.Value * Data[27 + BaseAddress];
                    RGBText.Text = string.Format("{0:X2}", (int)Data[28 + BaseAddress]) + string.Format("{0:X2}", (int)Data[29 + BaseAddress]) + string.Format("{0:X2}", (int)Data[30 + BaseAddress]);

                    break;
                // Spectrum shows a red start swatch and reads its brightness and speed from
                // offsets 17 and 18. The wheel's spectrum mode reads the same two bytes.
                case 4:
                    SpectrumR.IsChecked = true;
                    LOGO.Background = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    LOGOB.Background = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    SpeedSlider.Value = (double)(Data[18 + BaseAddress] / 3);
                    BrightSlider.Value = (Data[17 + BaseAddress] / 25.5);
                    break;
                // Other mode values fall back to showing the Static radio; this branch itself
                // writes nothing to Data.
                default:
                    StaticR.IsChecked = true;
                    break;
            }
        }
        /// <summary>
        /// Wheel counterpart of initLogo, using offsets 52 (mode), 53 (brightness), 54 (colour
        /// count) and 55 onward (colours). It runs when the wheel becomes the edited target and
        /// after mode changes made on it.
        /// </summary>
        private void initWheel()
        {
            FindColorPoint(Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]);
            switch (Data[52 + BaseAddress])
            {
                case 0:
                    Off.IsChecked = true;
                    // Wheel brightness at offset 53 uses the same /25.5 scale as the logo's offset
                    // 26.
                    BrightSlider.Value = (Data[53 + BaseAddress] / 25.5);
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    WheelB.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    RGBText.Text = string.Format("{0:X2}", (int)0) + string.Format("{0:X2}", (int)0) + string.Format("{0:X2}", (int)0);
                    break;
                case 1:
                    StaticR.IsChecked = true;
                    BrightSlider.Value = (Data[53 + BaseAddress] / 25.5);
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]));
                    WheelB.Background = new SolidColorBrush(Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]));
                    RGBText.Text = string.Format("{0:X2}", (int)Data[55 + BaseAddress]) + string.Format("{0:X2}", (int)Data[56 + BaseAddress]) + string.Format("{0:X2}", (int)Data[57 + BaseAddress]);
                    break;
                case 2:
                    PulseR.IsChecked = true;
                    BrightSlider.Value = (Data[53 + BaseAddress] / 25.5);
                    // Pulse speed comes from offset 19, as for the logo, so both targets always
                    // show the same pulse speed.
                    SpeedSlider.Value = (double)(Data[19 + BaseAddress] / 3);
                    if (Data[54 + BaseAddress] == 1)
                    {
                        Default.IsChecked = false;
                        Default.IsChecked = true;
                    }
                    else
                    {
                        Custom.IsChecked = false;
                        Custom.IsChecked = true;
                    }
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]));
                    WheelB.Background = new SolidColorBrush(Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]));
                    // The cycle label uses the wheel colour count at 54.
                    Sec.Content = SpeedSlider.Value * Data[54 + BaseAddress];
                    RGBText.Text = string.Format("{0:X2}", (int)Data[55 + BaseAddress]) + string.Format("{0:X2}", (int)Data[56 + BaseAddress]) + string.Format("{0:X2}", (int)Data[57 + BaseAddress]);
                    break;
                case 4:
                    // Wheel spectrum reads the shared offsets 18 and 17, the same bytes initLogo
                    // uses for the logo's spectrum.
                    SpectrumR.IsChecked = true;
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    WheelB.Background = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    SpeedSlider.Value = (double)(Data[18 + BaseAddress] / 3);
                    BrightSlider.Value = (Data[17 + BaseAddress] / 25.5);
                    break;
                // Unknown wheel modes show the Static radio; this branch writes nothing to Data.
                default:
                    StaticR.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// Window-message hook that Window_Loaded installs. Only message 255 with wParam 41475 is
        /// acted on, and it reloads the dialog from EEPROM.EEPROMAddress.ProfileData, replacing
        /// Data and every control. The hook returns IntPtr.Zero without setting handled, so every
        /// message still gets normal processing.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {
            //窗口訊息
            if (Msg == 255)
            {
                int devType = (int)wParam;
                switch (devType)
                {
                    case 41475:
                       // The stored array becomes the new source, so Data, BaseAddress and the
                       // controls are all recomputed from it.
                       initData(EEPROM.EEPROMAddress.ProfileData);
                        break;
                }
            }
            return IntPtr.Zero;
        }
        /// <summary>
        /// Marks the press handled so it stops bubbling to ancestor handlers; the click action
        /// waits for the button-up handler.
        /// </summary>
        private void OK_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// Hover highlight for the OK and CANCEL labels, which share this handler. Both names get
        /// the same image, and any other sender is ignored.
        /// </summary>
        private void OK_MouseEnter(object sender, MouseEventArgs e)
        {
            Label lb = (Label)sender;
            if (lb.Name == "OK")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), Color1);
            }
            else if (lb.Name == "CANCEL")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), Color1);
            }
        }
        /// <summary>
        /// Restores the unhovered image on whichever of the two labels raised the event.
        /// </summary>
        private void OK_MouseLeave(object sender, MouseEventArgs e)
        {
            Label lb = (Label)sender;
            if (lb.Name == "OK")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), Color1);
            }
            else if (lb.Name == "CANCEL")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), Color1);
            }
        }
        /// <summary>
        /// OK commits the edit. It reads the sleep minutes, copies the working profile into
        /// EEPROM.EEPROMAddress.ProfileData, resends offsets 17 to 77 and closes with DialogResult
        /// true. CANCEL resends offsets 17 to 77 from the stored copy, so the device gets back the
        /// values it held before the live edits, and closes with false.
        /// </summary>
        private void OK_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Label lb = (Label)sender;
            if (lb.Name == "OK")
            {
                int Minutes;
                // Empty or non-numeric text leaves offsets 4 and 5 as loaded. STime_TextChanged
                // has already stripped everything but digits.
                if (int.TryParse(STime.Text, out Minutes))
                {
                    // Converts minutes to units with integer division, capped at 65535 so the
                    // value fits two bytes. Ten minutes gives 600000/512 = 1171, stored as 147
                    // (low) and 4 (high). Any figure above 559 minutes hits the cap.
                    long Units = Math.Min((long)Minutes * 1000 * 60 / 512, 65535);
                    Data[4 + BaseAddress] = (byte)(Units % 256);
                    Data[5 + BaseAddress] = (byte)(Units / 256);
                }

                // Copies the whole array, every profile block included, so ProfileData ends up
                // equal to Data. ProfileData must be at least as long as Data.
                for (int i = 0; i < Data.Length; i++)
                {
                    EEPROM.EEPROMAddress.ProfileData[i] = Data[i];
                }

                // The command burst runs with MainPage.Define.CommandDelay at 3, and the value is
                // put back to 10 afterwards. Every burst in this class uses the same pair.
                MainPage.Define.CommandDelay = 3;
                for (int i = 17; i < 78; i++)
                {
                    // Layout of every report sent here: a leading 0, then the fixed bytes 0xc4,
                    // 0x0F and 0x00, then the profile-relative offset and its value. Each report
                    // goes to MainPage.Define.MouseDevice with length argument 9.
                    byte[] Command =
                    {
                                0,
                                0xc4,0x0F, 0x00, (byte)(i),Data[i+BaseAddress]
                            };
                    MainPage.Functions.SetFeature(Command, MainPage.Define.MouseDevice, 9);
                }
                MainPage.Define.CommandDelay = 10;
                // Setting DialogResult closes the dialog and hands the caller true.
                DialogResult = true;
            }
            else if (lb.Name == "CANCEL")
            {
                // The values come from the stored copy, not from Data, so the device drops the
                // edits made since the last load. Data itself is left as it is.
                MainPage.Define.CommandDelay = 3;
                for (int i = 17; i < 78; i++)
                {
                    byte[] Command =
                    {
                                0,
                                0xc4,0x0F, 0x00, (byte)(i),EEPROM.EEPROMAddress.ProfileData[i+BaseAddress]
                            };
                    MainPage.Functions.SetFeature(Command, MainPage.Define.MouseDevice, 9);
                }
                MainPage.Define.CommandDelay = 10;
                DialogResult = false;
            }
        }

        /// <summary>
        /// Drags the window only when the last seen pointer position lies left of x = 359 and above
        /// y = 33. DragMove raises InvalidOperationException if the left button is no longer down,
        /// and that exception is swallowed.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The position comes from the latest MouseMove, not from this event's arguments.
                if (WindowMouseXY.X < 359 && WindowMouseXY.Y < 33)
                    DragMove();
            }
            catch (System.InvalidOperationException) { }
        }

        /// <summary>
        /// Keeps WindowMouseXY current for the drag test.
        /// </summary>
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            WindowMouseXY = Mouse.GetPosition(this);
        }

        /// <summary>
        /// Stores the brightness for the current mode and target, then sends it to the device.
        /// Rounding first makes the handler re-enter once with the whole value: the nested pass
        /// stores and sends, and the outer pass repeats both with the same value. Nothing is stored
        /// while the window is inactive. A SystemException is dropped and leaves Data as far as it
        /// got.
        /// </summary>
        private void BrightSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                BrightSlider.Value = Math.Round(BrightSlider.Value, 0);
                if (IsActive)
                {
                    // Static and pulse keep a brightness per target, at 26 (logo) or 53 (wheel);
                    // slider value 4 stores 102. In Off mode no branch matches, but the burst
                    // below still runs.
                    if (StaticR.IsChecked.Value)
                    {
                        if (LOGOB.IsChecked.Value)
                        {
                            Data[26 + BaseAddress] = (byte)(BrightSlider.Value * 25.5);
                        }
                        else if (WheelB.IsChecked.Value)
                        {
                            Data[53 + BaseAddress] = (byte)(BrightSlider.Value * 25.5);
                        }
                    }
                    else if (PulseR.IsChecked.Value)
                    {
                        if (LOGOB.IsChecked.Value)
                        {
                            Data[26 + BaseAddress] = (byte)(BrightSlider.Value * 25.5);
                        }
                        else if (WheelB.IsChecked.Value)
                        {
                            Data[53 + BaseAddress] = (byte)(BrightSlider.Value * 25.5);
                        }
                    }
                    else if (SpectrumR.IsChecked.Value)
                    {
                        // Spectrum brightness lives at offset 17 for both targets, so changing it
                        // for one target changes it for the other.
                        if (LOGOB.IsChecked.Value)
                        {
                            Data[17 + BaseAddress] = (byte)(BrightSlider.Value * 25.5);
                        }
                        else if (WheelB.IsChecked.Value)
                        {
                            Data[17 + BaseAddress] = (byte)(BrightSlider.Value * 25.5);
                        }
                    }
                    // Sends offsets 17 to 72 of the current block, one report per offset.
                    MainPage.Define.CommandDelay = 3;
                    for (int i = 17; i < 73; i++)
                    {
                        byte[] Command =
                        {
                                0,
                                (byte)0xc4,0x0F, 0x00, (byte)(i),Data[i+BaseAddress]
                            };
                        MainPage.Functions.SetFeature(Command, MainPage.Define.MouseDevice, 9);
                    }
                    MainPage.Define.CommandDelay = 10;
                    // Any edit that was sent makes OK available; Window_Loaded disables it at the
                    // start.
                    OK.IsEnabled = true;
                }
            }
            catch (SystemException) { }
        }

        /// <summary>
        /// While the window is active, stores the pulse or spectrum speed and sends it. The timer
        /// Interval is then set to speed × 4 ms whether or not the window is active, so a speed set
        /// during loading still paces the animation.
        /// </summary>
        private void SpeedSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (IsActive)
            {
                // Rounds to a whole step. The re-entrant call raised by the changed value also
                // stores and sends.
                SpeedSlider.Value = Math.Round(SpeedSlider.Value, 0);
                if (PulseR.IsChecked.Value)
                {
                    if (LOGOB.IsChecked.Value)
                    {
                        // Pulse timing bytes, shared by both targets: offset 19 = speed·3, offset
                        // 20 = 0, and speed·5 split into low and high bytes at 21/22 and again at
                        // 23/24. Speed 60 gives 180 at offset 19, and 300 becomes 44 (low) and 1
                        // (high).
                        Data[19 + BaseAddress] = (byte)(SpeedSlider.Value * 3);
                        Data[20 + BaseAddress] = 0;
                        Data[21 + BaseAddress] = (byte)(SpeedSlider.Value * 5 % 256);
                        Data[22 + BaseAddress] = (byte)(SpeedSlider.Value * 5 / 256);
                        Data[23 + BaseAddress] = (byte)(SpeedSlider.Value * 5 % 256);
                        Data[24 + BaseAddress] = (byte)(SpeedSlider.Value * 5 / 256);
                        // Cycle-length label: speed times the logo colour count at offset 27.
                        Sec.Content = SpeedSlider.Value * Data[27 + BaseAddress];
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        Data[19 + BaseAddress] = (byte)(SpeedSlider.Value * 3);
                        Data[20 + BaseAddress] = 0;
                        Data[21 + BaseAddress] = (byte)(SpeedSlider.Value * 5 % 256);
                        Data[22 + BaseAddress] = (byte)(SpeedSlider.Value * 5 / 256);
                        Data[23 + BaseAddress] = (byte)(SpeedSlider.Value * 5 % 256);
                        Data[24 + BaseAddress] = (byte)(SpeedSlider.Value * 5 / 256);
                        Sec.Content = SpeedSlider.Value * Data[54 + BaseAddress];
                    }
                }
                else if (SpectrumR.IsChecked.Value)
                {
                    // Spectrum keeps a single speed, at offset 18, for both targets.
                    Data[18 + BaseAddress] = (byte)(SpeedSlider.Value * 3);
                }
                MainPage.Define.CommandDelay = 3;
                for (int i = 17; i < 73; i++)
                {
                    byte[] Command =
                    {
                                0,
                                0xc4,0x0F, 0x00, (byte)(i),Data[i+BaseAddress]
                            };
                    MainPage.Functions.SetFeature(Command, MainPage.Define.MouseDevice, 9);
                }
                MainPage.Define.CommandDelay = 10;
                OK.IsEnabled = true;
            }
            // Speed 10 gives a 40 ms tick, so one full pulse fade of 124 ticks lasts about 5 s.
            ShowLEDMode.Interval = new TimeSpan(0, 0, 0, 0, (int)(SpeedSlider.Value * 4));
        }

        /// <summary>
        /// Adds a pulse colour slot to the edited target. The slot after the last used one (index
        /// equal to the count) receives a copy of slot 1, then the count rises. On the logo, count
        /// 2 copies 28..30 into 34..36 and makes the count 3. The count stops at 7 here; at 7 the
        /// copy still goes into slot 8 while the count stays 7.
        /// </summary>
        private void ADDST_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (LOGOB.IsChecked.Value)
                {
                    Data[BaseAddress + 28 + Data[27 + BaseAddress] * 3] = Data[BaseAddress + 28];
                    Data[BaseAddress + 29 + Data[27 + BaseAddress] * 3] = Data[BaseAddress + 29];
                    Data[BaseAddress + 30 + Data[27 + BaseAddress] * 3] = Data[BaseAddress + 30];
                }
                else if (WheelB.IsChecked.Value)
                {
                    // On the wheel, count 1 copies slot 1 (55..57) into slot 2 (58..60).
                    Data[BaseAddress + 55 + Data[54 + BaseAddress] * 3] = Data[BaseAddress + 55];
                    Data[BaseAddress + 56 + Data[54 + BaseAddress] * 3] = Data[BaseAddress + 56];
                    Data[BaseAddress + 57 + Data[54 + BaseAddress] * 3] = Data[BaseAddress + 57];
                }
            }
            catch (SystemException) { }
            // An index outside Data raises IndexOutOfRangeException, a SystemException, which the
            // try above discards before the count is touched.
            if (LOGOB.IsChecked.Value)
            {

                // The count rises only while it is below 7; the bar is redrawn either way.
                if (Data[27 + BaseAddress] < 7)
                    Data[27 + BaseAddress] ++;
                ShowCustomPulse(27);
            }
            else if (WheelB.IsChecked.Value)
            {
                if (Data[54 + BaseAddress] < 7)
                    Data[54 + BaseAddress] ++;
                ShowCustomPulse(54);
            }
        }

        /// <summary>
        /// Removes the selected pulse colour slot by sliding every later slot down one place, then
        /// lowers the count if it is above 1 and redraws the bar. Deleting slot k copies 3·(8−k)
        /// bytes, so C1 on the logo moves 31..51 onto 28..48. Slot 8 keeps its old bytes, leaving
        /// slots 7 and 8 equal. With C8 checked no slot moves and only the count drops. Nothing is
        /// sent from here.
        /// </summary>
        private void DELST_Click(object sender, RoutedEventArgs e)
        {
            if (LOGOB.IsChecked.Value)
            {
                if (C1.IsChecked.Value)
                {
                    for (int i = 0; i < 21; i++)
                    {
                        // Copying upward from the lowest index works for a shift toward lower
                        // offsets, because each byte is read three positions ahead of where the
                        // writes have reached.
                        Data[BaseAddress + 28 + i] = Data[BaseAddress + 31 + i];
                    }
                }
                else if (C2.IsChecked.Value)
                {
                    for (int i = 0; i < 18; i++)
                    {
                        Data[BaseAddress + 31 + i] = Data[BaseAddress + 34 + i];
                    }
                }
                else if (C3.IsChecked.Value)
                {
                    for (int i = 0; i < 15; i++)
                    {
                        Data[BaseAddress + 34 + i] = Data[BaseAddress + 37 + i];
                    }
                }
                else if (C4.IsChecked.Value)
                {
                    for (int i = 0; i < 12; i++)
                    {
                        Data[BaseAddress + 37 + i] = Data[BaseAddress + 40 + i];
                    }
                }
                else if (C5.IsChecked.Value)
                {
                    for (int i = 0; i < 9; i++)
                    {
                        Data[BaseAddress + 40 + i] = Data[BaseAddress + 43 + i];
                    }
                }
                else if (C6.IsChecked.Value)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        Data[BaseAddress + 43 + i] = Data[BaseAddress + 46 + i];
                    }
                }
                else if (C7.IsChecked.Value)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        Data[BaseAddress + 46 + i] = Data[BaseAddress + 49 + i];
                    }
                }
                // The count never drops below 1 here. Deleting the only colour leaves the count at
                // 1, and slot 1 now holds what slot 2 held.
                if (Data[27 + BaseAddress] > 1)
                    Data[27 + BaseAddress] --;
                ShowCustomPulse(27);
            }
            else if (WheelB.IsChecked.Value)
            {
                // Same shift over the wheel slots at 55..78.
                if (C1.IsChecked.Value)
                {
                    for (int i = 0; i < 21; i++)
                    {
                        Data[BaseAddress + 55 + i] = Data[BaseAddress + 58 + i];
                    }
                }
                else if (C2.IsChecked.Value)
                {
                    for (int i = 0; i < 18; i++)
                    {
                        Data[BaseAddress + 58 + i] = Data[BaseAddress + 61 + i];
                    }
                }
                else if (C3.IsChecked.Value)
                {
                    for (int i = 0; i < 15; i++)
                    {
                        Data[BaseAddress + 61 + i] = Data[BaseAddress + 64 + i];
                    }
                }
                else if (C4.IsChecked.Value)
                {
                    for (int i = 0; i < 12; i++)
                    {
                        Data[BaseAddress + 64 + i] = Data[BaseAddress + 67 + i];
                    }
                }
                else if (C5.IsChecked.Value)
                {
                    for (int i = 0; i < 9; i++)
                    {
                        Data[BaseAddress + 67 + i] = Data[BaseAddress + 70 + i];
                    }
                }
                else if (C6.IsChecked.Value)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        Data[BaseAddress + 70 + i] = Data[BaseAddress + 73 + i];
                    }
                }
                else if (C7.IsChecked.Value)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        Data[BaseAddress + 73 + i] = Data[BaseAddress + 76 + i];
                    }
                }
                if (Data[54 + BaseAddress] > 1)
                    Data[54 + BaseAddress] --;
                ShowCustomPulse(54);
            }
        }

        /// <summary>
        /// Redraws the pulse bar and the C1 to C8 slot markers for the colour count stored at
        /// Number (27 for the logo, 54 for the wheel), giving each colour an equal band. A stored
        /// count of 0 is rewritten to 1 in Data. Counts above 8 match no case, so the bar receives
        /// an empty stop list and the markers keep their last state. The colours come from
        /// whichever target radio is checked.
        /// </summary>
        private void ShowCustomPulse(int Number)
        {
            GradientStopCollection PulseCol = new GradientStopCollection();
            // The label uses the count before the 0-to-1 rewrite below, so a stored 0 shows as 0
            // here.
            Sec.Content = SpeedSlider.Value * Data[Number + BaseAddress];
            if (Data[Number + BaseAddress] == 0)
                Data[Number + BaseAddress] = 1;
            // For n colours the bar splits into n bands of width 1/n. Slot k's colour stop sits at
            // (2k−1)/(2n), the middle of its band, with two black stops at each inner band edge
            // k/n. For n = 2 the stops are black 0, colour 1 at 0.25, black at 0.5 twice, colour 2
            // at 0.75, black 1. Each case shows and enables the first n markers and hides and
            // disables the rest.
            switch (Data[Number + BaseAddress])
            {
                case 1:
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
                    // Markers are centred on their colour stop along a bar 328 units wide: centre
                    // = 328·(2k−1)/(2n), minus half the marker width. For n = 1, C1 sits at 164.
                    C1.Margin = new Thickness(164 - C1.Width / 2, 0, 0, 0);

                    // n = 1: black at 0, the colour at 0.5 and black at 1, giving a single fade in
                    // and out.
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(0) / (double)(1)));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]), (double)(1) / (double)(2 * Data[Number + BaseAddress])));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]), (double)(1) / (double)(2 * Data[Number + BaseAddress])));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (double)(1)));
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
                    C1.Visibility = Visibility.Visible;
                    C2.Visibility = Visibility.Visible;
                    C3.Visibility = Visibility.Hidden;
                    C4.Visibility = Visibility.Hidden;
                    C5.Visibility = Visibility.Hidden;
                    C6.Visibility = Visibility.Hidden;
                    C7.Visibility = Visibility.Hidden;
                    C8.Visibility = Visibility.Hidden;
                    // n = 2 puts the centres at 82 and 246, which are 328/4 times 1 and 3.
                    C1.Margin = new Thickness(82d - C1.Width / 2, 0, 0, 0);
                    C2.Margin = new Thickness(246d - C2.Width / 2, 0, 0, 0);

                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(0) / (double)(1)));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress])));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress])));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 2));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 2));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[31 + BaseAddress], Data[32 + BaseAddress], Data[33 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 3));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[58 + BaseAddress], Data[59 + BaseAddress], Data[60 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 3));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), 1));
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
                    C1.Visibility = Visibility.Visible;
                    C2.Visibility = Visibility.Visible;
                    C3.Visibility = Visibility.Visible;
                    C4.Visibility = Visibility.Hidden;
                    C5.Visibility = Visibility.Hidden;
                    C6.Visibility = Visibility.Hidden;
                    C7.Visibility = Visibility.Hidden;
                    C8.Visibility = Visibility.Hidden;
                    // n = 3 gives a band half-width of 164/3 ≈ 54.7, so the centres are at about
                    // 54.7, 164 and 273.3.
                    C1.Margin = new Thickness(164d / 3 - C1.Width / 2, 0, 0, 0);
                    C2.Margin = new Thickness(164d / 3 * 3 - C2.Width / 2, 0, 0, 0);
                    C3.Margin = new Thickness(164d / 3 * 5 - C3.Width / 2, 0, 0, 0);


                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(0) / (2 * (double)Data[Number + BaseAddress])));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress])));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress])));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 2));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 2));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[31 + BaseAddress], Data[32 + BaseAddress], Data[33 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 3));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[58 + BaseAddress], Data[59 + BaseAddress], Data[60 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 3));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 4));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 4));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[34 + BaseAddress], Data[35 + BaseAddress], Data[36 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 5));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[61 + BaseAddress], Data[62 + BaseAddress], Data[63 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 5));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), 1));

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
                    C1.Visibility = Visibility.Visible;
                    C2.Visibility = Visibility.Visible;
                    C3.Visibility = Visibility.Visible;
                    C4.Visibility = Visibility.Visible;
                    C5.Visibility = Visibility.Hidden;
                    C6.Visibility = Visibility.Hidden;
                    C7.Visibility = Visibility.Hidden;
                    C8.Visibility = Visibility.Hidden;
                    // n = 4 puts the centres at 41, 123, 205 and 287.
                    C1.Margin = new Thickness(41d - C1.Width / 2, 0, 0, 0);
                    C2.Margin = new Thickness(41d * 3 - C2.Width / 2, 0, 0, 0);
                    C3.Margin = new Thickness(41d * 5 - C3.Width / 2, 0, 0, 0);
                    C4.Margin = new Thickness(41d * 7 - C4.Width / 2, 0, 0, 0);

                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(0) / (2 * (double)Data[Number + BaseAddress])));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress])));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress])));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 2));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 2));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[31 + BaseAddress], Data[32 + BaseAddress], Data[33 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 3));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[58 + BaseAddress], Data[59 + BaseAddress], Data[60 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 3));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 4));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 4));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[34 + BaseAddress], Data[35 + BaseAddress], Data[36 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 5));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[61 + BaseAddress], Data[62 + BaseAddress], Data[63 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 5));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 6));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 6));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[37 + BaseAddress], Data[38 + BaseAddress], Data[39 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 7));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[64 + BaseAddress], Data[65 + BaseAddress], Data[66 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 7));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), 1));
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
                    C1.Visibility = Visibility.Visible;
                    C2.Visibility = Visibility.Visible;
                    C3.Visibility = Visibility.Visible;
                    C4.Visibility = Visibility.Visible;
                    C5.Visibility = Visibility.Visible;
                    C6.Visibility = Visibility.Hidden;
                    C7.Visibility = Visibility.Hidden;
                    C8.Visibility = Visibility.Hidden;
                    // n = 5 gives a half-width of 32.8, so the centres run from 32.8 to 295.2 in
                    // steps of 65.6.
                    C1.Margin = new Thickness(32.8 - C1.Width / 2, 0, 0, 0);
                    C2.Margin = new Thickness(32.8 * 3 - C2.Width / 2, 0, 0, 0);
                    C3.Margin = new Thickness(32.8 * 5 - C3.Width / 2, 0, 0, 0);
                    C4.Margin = new Thickness(32.8 * 7 - C4.Width / 2, 0, 0, 0);
                    C5.Margin = new Thickness(32.8 * 9 - C5.Width / 2, 0, 0, 0);
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(0) / (2 * (double)Data[Number + BaseAddress])));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress])));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress])));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 2));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 2));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[31 + BaseAddress], Data[32 + BaseAddress], Data[33 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 3));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[58 + BaseAddress], Data[59 + BaseAddress], Data[60 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 3));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 4));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 4));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[34 + BaseAddress], Data[35 + BaseAddress], Data[36 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 5));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[61 + BaseAddress], Data[62 + BaseAddress], Data[63 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 5));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 6));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 6));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[37 + BaseAddress], Data[38 + BaseAddress], Data[39 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 7));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[64 + BaseAddress], Data[65 + BaseAddress], Data[66 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 7));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 8));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 8));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[40 + BaseAddress], Data[41 + BaseAddress], Data[42 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 9));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[67 + BaseAddress], Data[68 + BaseAddress], Data[69 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 9));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), 1));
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
                    C1.Visibility = Visibility.Visible;
                    C2.Visibility = Visibility.Visible;
                    C3.Visibility = Visibility.Visible;
                    C4.Visibility = Visibility.Visible;
                    C5.Visibility = Visibility.Visible;
                    C6.Visibility = Visibility.Visible;
                    C7.Visibility = Visibility.Hidden;
                    C8.Visibility = Visibility.Hidden;
                    // n = 6 gives a half-width of 82/3 ≈ 27.3, and C6's centre lands at about
                    // 300.7.
                    C1.Margin = new Thickness(82d / 3 - C1.Width / 2, 0, 0, 0);
                    C2.Margin = new Thickness(82d / 3 * 3 - C2.Width / 2, 0, 0, 0);
                    C3.Margin = new Thickness(82d / 3 * 5 - C3.Width / 2, 0, 0, 0);
                    C4.Margin = new Thickness(82d / 3 * 7 - C4.Width / 2, 0, 0, 0);
                    C5.Margin = new Thickness(82d / 3 * 9 - C5.Width / 2, 0, 0, 0);
                    C6.Margin = new Thickness(82d / 3 * 11 - C6.Width / 2, 0, 0, 0);
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(0) / (2 * (double)Data[Number + BaseAddress])));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress])));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress])));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 2));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 2));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[31 + BaseAddress], Data[32 + BaseAddress], Data[33 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 3));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[58 + BaseAddress], Data[59 + BaseAddress], Data[60 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 3));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 4));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 4));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[34 + BaseAddress], Data[35 + BaseAddress], Data[36 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 5));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[61 + BaseAddress], Data[62 + BaseAddress], Data[63 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 5));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 6));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 6));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[37 + BaseAddress], Data[38 + BaseAddress], Data[39 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 7));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[64 + BaseAddress], Data[65 + BaseAddress], Data[66 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 7));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 8));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 8));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[40 + BaseAddress], Data[41 + BaseAddress], Data[42 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 9));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[67 + BaseAddress], Data[68 + BaseAddress], Data[69 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 9));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 10));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 10));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[43 + BaseAddress], Data[44 + BaseAddress], Data[45 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 11));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[70 + BaseAddress], Data[71 + BaseAddress], Data[72 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 11));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), 1));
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
                    C1.Visibility = Visibility.Visible;
                    C2.Visibility = Visibility.Visible;
                    C3.Visibility = Visibility.Visible;
                    C4.Visibility = Visibility.Visible;
                    C5.Visibility = Visibility.Visible;
                    C6.Visibility = Visibility.Visible;
                    C7.Visibility = Visibility.Visible;
                    C8.Visibility = Visibility.Hidden;
                    // n = 7 gives a half-width of 164/7 ≈ 23.4, and C4 lands at 164, the middle of
                    // the bar.
                    C1.Margin = new Thickness(164d / 7 - C1.Width / 2, 0, 0, 0);
                    C2.Margin = new Thickness(164d / 7 * 3 - C2.Width / 2, 0, 0, 0);
                    C3.Margin = new Thickness(164d / 7 * 5 - C3.Width / 2, 0, 0, 0);
                    C4.Margin = new Thickness(164d / 7 * 7 - C4.Width / 2, 0, 0, 0);
                    C5.Margin = new Thickness(164d / 7 * 9 - C5.Width / 2, 0, 0, 0);
                    C6.Margin = new Thickness(164d / 7 * 11 - C6.Width / 2, 0, 0, 0);
                    C7.Margin = new Thickness(164d / 7 * 13 - C7.Width / 2, 0, 0, 0);
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(0) / (2 * (double)Data[Number + BaseAddress])));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress])));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress])));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 2));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 2));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[31 + BaseAddress], Data[32 + BaseAddress], Data[33 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 3));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[58 + BaseAddress], Data[59 + BaseAddress], Data[60 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 3));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 4));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 4));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[34 + BaseAddress], Data[35 + BaseAddress], Data[36 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 5));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[61 + BaseAddress], Data[62 + BaseAddress], Data[63 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 5));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 6));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 6));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[37 + BaseAddress], Data[38 + BaseAddress], Data[39 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 7));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[64 + BaseAddress], Data[65 + BaseAddress], Data[66 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 7));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 8));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 8));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[40 + BaseAddress], Data[41 + BaseAddress], Data[42 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 9));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[67 + BaseAddress], Data[68 + BaseAddress], Data[69 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 9));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 10));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 10));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[43 + BaseAddress], Data[44 + BaseAddress], Data[45 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 11));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[70 + BaseAddress], Data[71 + BaseAddress], Data[72 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 11));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 12));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 12));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[46 + BaseAddress], Data[47 + BaseAddress], Data[48 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 13));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[73 + BaseAddress], Data[74 + BaseAddress], Data[75 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 13));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), 1));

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
                    C1.Visibility = Visibility.Visible;
                    C2.Visibility = Visibility.Visible;
                    C3.Visibility = Visibility.Visible;
                    C4.Visibility = Visibility.Visible;
                    C5.Visibility = Visibility.Visible;
                    C6.Visibility = Visibility.Visible;
                    C7.Visibility = Visibility.Visible;
                    C8.Visibility = Visibility.Visible;
                    // n = 8 gives a half-width of 20.5, so the centres fall on the odd sixteenths
                    // from 20.5 to 307.5. C8's colour stop at 15/16 reads offsets 49..51 (logo) or
                    // 76..78 (wheel).
                    C1.Margin = new Thickness(20.5 - C1.Width / 2, 0, 0, 0);
                    C2.Margin = new Thickness(20.5 * 3 - C2.Width / 2, 0, 0, 0);
                    C3.Margin = new Thickness(20.5 * 5 - C3.Width / 2, 0, 0, 0);
                    C4.Margin = new Thickness((20.5 * 7) - C4.Width / 2, 0, 0, 0);
                    C5.Margin = new Thickness((20.5 * 9) - C5.Width / 2, 0, 0, 0);
                    C6.Margin = new Thickness((20.5 * 11) - C6.Width / 2, 0, 0, 0);
                    C7.Margin = new Thickness((20.5 * 13) - C7.Width / 2, 0, 0, 0);
                    C8.Margin = new Thickness((20.5 * 15) - C8.Width / 2, 0, 0, 0);
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(0) / (2 * (double)Data[Number + BaseAddress])));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress])));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress])));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 2));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 2));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[31 + BaseAddress], Data[32 + BaseAddress], Data[33 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 3));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[58 + BaseAddress], Data[59 + BaseAddress], Data[60 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 3));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 4));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 4));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[34 + BaseAddress], Data[35 + BaseAddress], Data[36 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 5));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[61 + BaseAddress], Data[62 + BaseAddress], Data[63 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 5));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 6));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 6));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[37 + BaseAddress], Data[38 + BaseAddress], Data[39 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 7));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[64 + BaseAddress], Data[65 + BaseAddress], Data[66 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 7));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 8));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 8));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[40 + BaseAddress], Data[41 + BaseAddress], Data[42 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 9));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[67 + BaseAddress], Data[68 + BaseAddress], Data[69 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 9));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 10));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 10));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[43 + BaseAddress], Data[44 + BaseAddress], Data[45 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 11));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[70 + BaseAddress], Data[71 + BaseAddress], Data[72 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 11));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 12));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 12));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[46 + BaseAddress], Data[47 + BaseAddress], Data[48 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 13));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[73 + BaseAddress], Data[74 + BaseAddress], Data[75 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 13));
                    }
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 14));
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 14));
                    if (LOGOB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[49 + BaseAddress], Data[50 + BaseAddress], Data[51 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 15));
                    }
                    else if (WheelB.IsChecked.Value)
                    {
                        PulseCol.Add(new GradientStop(Color.FromArgb(255, Data[76 + BaseAddress], Data[77 + BaseAddress], Data[78 + BaseAddress]), (double)(1) / (2 * (double)Data[Number + BaseAddress]) * 15));
                    }
                    // Every case ends on a black stop at 1, matching the black stop at 0.
                    PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)0), 1));
                    break;
            }
            // Replaces the bar's whole stop collection in one assignment, then enables OK, since
            // redraws follow edits to slots or counts.
            PulseBar.GradientStops = PulseCol;
            OK.IsEnabled = true;
        }

        /// <summary>
        /// One Checked handler for three groups of radios, told apart by Name. The mode radios
        /// (Off, StaticR, PulseR, SpectrumR) set the edited target's mode byte and lay out the
        /// panel. Default and Custom set the pulse type. C1 to C8 choose which colour slot the
        /// picker shows and edits. Every branch ends with the 17 to 72 burst. A SystemException
        /// anywhere stops the handler, keeping the changes made so far and skipping the burst.
        /// </summary>
        private void LinkB_Checked(object sender, RoutedEventArgs e)
        {
            try
            { 
            RadioButton MyButton = (RadioButton)sender;
            if (MyButton.Name == "Off")   //燈設定為off
            {
                // Off writes 0 only to the checked target's mode byte; the other target keeps its
                // mode.
                if (LOGOB.IsChecked.Value)
                {
                    Data[25 + BaseAddress] = (byte)(0x00);
                    LOGO.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                }
                else if (WheelB.IsChecked.Value)
                {
                    Data[BaseAddress + 52] = 0x00;
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                }
                // Off hides the brightness, speed and colour controls and moves the sleep-time
                // group to 450,125.
                Brightness.Visibility = Visibility.Hidden;
                SpeedGrid.Visibility = Visibility.Hidden;
                SleepMode.Margin = new Thickness(450, 125, 0, 0);
                ColorControl.Visibility = Visibility.Hidden;
                // Mode changes send the mode bytes at offsets 25 and 52 right away, whichever
                // target changed, ahead of the full burst at the end.
                byte[] Command =
                {
                            0,
                            (byte)0xc4,0x0F, 0x00, (byte)(25),Data[25+BaseAddress]
                        };
                MainPage.Functions.SetFeature(Command, MainPage.Define.MouseDevice, 9);
                byte[] Command2 =
                {
                            0,
                            (byte)0xc4,0x0F, 0x00, (byte)(52),Data[52+BaseAddress]
                        };
                MainPage.Functions.SetFeature(Command2, MainPage.Define.MouseDevice, 9);
            }
            else if (MyButton.Name == "StaticR")
            {
                if (LOGOB.IsChecked.Value)
                {
                    Data[BaseAddress + 25] = 0x01;
                    LOGO.Background = new SolidColorBrush(Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]));
                    // initLogo and initWheel reload the brightness, RGB text and picker for the
                    // target. Setting StaticR checked inside them raises no new Checked event,
                    // because it is already checked.
                    initLogo();
                }
                else if (WheelB.IsChecked.Value)
                {
                    Data[BaseAddress + 52] = 0x01;
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]));
                    initWheel();
                }
                Custom.Visibility = Visibility.Hidden;
                Default.Visibility = Visibility.Hidden;
                PulseSelect.Visibility = Visibility.Hidden;
                // The static layout hides the pulse controls and speed and moves ColorSelect up to
                // a top of 87; the pulse layout uses 137. FindColorPoint and the mouse-up handler
                // shift the marker circle by the same 50 (255 versus 305).
                ColorSelect.Margin = new Thickness(19, 87, 54, 10);
                SleepMode.Margin = new Thickness(390, 139, 0, 0);
                SpeedGrid.Visibility = Visibility.Hidden;
                Brightness.Visibility = Visibility.Visible;
                // Static and pulse use different background images for the colour panel.
                MainPage.LabelSet.BackGround(ColorControl, new Uri("pack://application:,,,/Resources/L10MAIR/StaticBG.png", UriKind.Absolute));
                ColorControl.Visibility = Visibility.Visible;
                byte[] Command =
                {
                            0,
                            (byte)0xc4,0x0F, 0x00, (byte)(25),Data[25+BaseAddress]
                        };
                MainPage.Functions.SetFeature(Command, MainPage.Define.MouseDevice, 9);
                byte[] Command2 =
                {
                            0,
                            (byte)0xc4,0x0F, 0x00, (byte)(52),Data[52+BaseAddress]
                        };
                MainPage.Functions.SetFeature(Command2, MainPage.Define.MouseDevice, 9);
            }
            else if (MyButton.Name == "PulseR")
            {
                // Pulse sets mode 2, redraws the bar from the target's count and reloads the
                // controls. The reload toggles Default or Custom and so raises that radio's
                // Checked event.
                if (LOGOB.IsChecked.Value)
                {
                    Data[BaseAddress + 25] = 0x02;
                    Sec.Content = SpeedSlider.Value * Data[27 + BaseAddress];
                    ShowCustomPulse(27);
                    initLogo();
                }
                else if (WheelB.IsChecked.Value)
                {
                    Data[BaseAddress + 52] = 0x02;
                    Sec.Content = SpeedSlider.Value * Data[54 + BaseAddress];
                    ShowCustomPulse(54);
                    initWheel();
                }
                // Checking C1 raises its Checked event, so entering pulse mode always shows and
                // edits slot 1 first.
                C1.IsChecked = true;
                Custom.Visibility = Visibility.Visible;
                Default.Visibility = Visibility.Visible;
                PulseSelect.Visibility = Visibility.Visible;
                SpeedGrid.Visibility = Visibility.Visible;
                Brightness.Visibility = Visibility.Visible;
                SleepMode.Margin = new Thickness(390, 139, 0, 0);
                ColorSelect.Margin = new Thickness(19, 137, 54, 10);
                MainPage.LabelSet.BackGround(ColorControl, new Uri("pack://application:,,,/Resources/L10MAIR/PulseBG.png", UriKind.Absolute));
                ColorControl.Visibility = Visibility.Visible;
                // This final assignment leaves the label at speed times the byte at offset 21,
                // replacing the count-based value set above.
                Sec.Content = SpeedSlider.Value * Data[21 + BaseAddress];
                byte[] Command =
                {
                            0,
                            (byte)0xc4,0x0F, 0x00, (byte)(25),Data[25+BaseAddress]
                        };
                MainPage.Functions.SetFeature(Command, MainPage.Define.MouseDevice, 9);
                byte[] Command2 =
                {
                            0,
                            (byte)0xc4,0x0F, 0x00, (byte)(52),Data[52+BaseAddress]
                        };
                MainPage.Functions.SetFeature(Command2, MainPage.Define.MouseDevice, 9);
            }
            else if (MyButton.Name == "SpectrumR")
            {
                // Spectrum sets mode 4 for the target. The bar gets a fixed six-stop strip (red,
                // purple, blue, teal, green, olive, one every fifth) and the colour panel is
                // hidden, since the tick draws this mode without stored colours.
                if (LOGOB.IsChecked.Value)
                {
                    Data[BaseAddress + 25] = 0x04;
                    Sec.Content = SpeedSlider.Value * Data[27 + BaseAddress];
                    initLogo();
                }
                else if (WheelB.IsChecked.Value)
                {
                    Data[BaseAddress + 52] = 0x04;
                    Sec.Content = SpeedSlider.Value * Data[54 + BaseAddress];
                    initWheel();
                }
                // The stops sit at 0, 0.2, 0.4, 0.6, 0.8 and 1.
                GradientStopCollection PulseCol = new GradientStopCollection();
                PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)255, (byte)0, (byte)0), (double)(0) / (double)(5)));
                PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)128, (byte)0, (byte)128), (double)(1) / (double)(5)));
                PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)0, (byte)255), (double)(2) / (double)(5)));
                PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)128, (byte)128), (double)(3) / (double)(5)));
                PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)0, (byte)255, (byte)0), (double)(4) / (double)(5)));
                PulseCol.Add(new GradientStop(Color.FromArgb(255, (byte)128, (byte)128, (byte)0), 1));
                PulseBar.GradientStops = PulseCol;
                SpeedGrid.Visibility = Visibility.Visible;
                Brightness.Visibility = Visibility.Visible;
                SleepMode.Margin = new Thickness(390, 139, 0, 0);
                ColorControl.Visibility = Visibility.Hidden;
                byte[] Command =
                {
                            0,
                            (byte)0xc4,0x0F, 0x00, (byte)(25),Data[25+BaseAddress]
                        };
                MainPage.Functions.SetFeature(Command, MainPage.Define.MouseDevice, 9);
                byte[] Command2 =
                {
                            0,
                            (byte)0xc4,0x0F, 0x00, (byte)(52),Data[52+BaseAddress]
                        };
                MainPage.Functions.SetFeature(Command2, MainPage.Define.MouseDevice, 9);
            }
            else if (MyButton.Name == "Default")
            {
                // Default forces the target's colour count to 1 and hides the add and delete
                // buttons, so only slot 1 is used.
                C1.IsChecked = true;
                if (LOGOB.IsChecked.Value)
                {
                    Data[27 + BaseAddress] = 0x01;
                    ShowCustomPulse(27);
                }
                else if (WheelB.IsChecked.Value)
                {
                    Data[54 + BaseAddress] = 0x01;
                    ShowCustomPulse(54);
                }
                ADDST.Visibility = Visibility.Hidden;
                DELST.Visibility = Visibility.Hidden;
            }
            else if (MyButton.Name == "Custom")
            {
                // Custom keeps the stored count and shows the add and delete buttons.
                ADDST.Visibility = Visibility.Visible;
                DELST.Visibility = Visibility.Visible;
                if (LOGOB.IsChecked.Value)
                {
                    ShowCustomPulse(27);
                }
                else if (WheelB.IsChecked.Value)
                {
                    ShowCustomPulse(54);
                }
            }
            else if (MyButton.Name == "C1")
            {
                // C1 to C8 each show their own slot: logo slot k starts at offset 25 + 3k and
                // wheel slot k at 52 + 3k. Writing RGBText makes its TextChanged store the same
                // colour back through PathColor into the checked C radio's slot. FindColorPoint
                // then moves the hue slider and the circle.
                if (LOGOB.IsChecked.Value)
                {
                    RGBText.Text = string.Format("{0:X2}", (int)Data[28 + BaseAddress]) + string.Format("{0:X2}", (int)Data[29 + BaseAddress]) + string.Format("{0:X2}", (int)Data[30 + BaseAddress]);
                    LOGO.Background = new SolidColorBrush(Color.FromArgb(255, Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]));
                    FindColorPoint(Data[28 + BaseAddress], Data[29 + BaseAddress], Data[30 + BaseAddress]);
                }
                else if (WheelB.IsChecked.Value)
                {
                    RGBText.Text = string.Format("{0:X2}", (int)Data[55 + BaseAddress]) + string.Format("{0:X2}", (int)Data[56 + BaseAddress]) + string.Format("{0:X2}", (int)Data[57 + BaseAddress]);
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]));
                    FindColorPoint(Data[55 + BaseAddress], Data[56 + BaseAddress], Data[57 + BaseAddress]);
                }
            }
            else if (MyButton.Name == "C2")
            {
                if (LOGOB.IsChecked.Value)
                {
                    RGBText.Text = string.Format("{0:X2}", (int)Data[31 + BaseAddress]) + string.Format("{0:X2}", (int)Data[32 + BaseAddress]) + string.Format("{0:X2}", (int)Data[33 + BaseAddress]);
                    LOGO.Background = new SolidColorBrush(Color.FromArgb(255, Data[31 + BaseAddress], Data[32 + BaseAddress], Data[33 + BaseAddress]));
                    FindColorPoint(Data[31 + BaseAddress], Data[32 + BaseAddress], Data[33 + BaseAddress]);
                }
                else if (WheelB.IsChecked.Value)
                {
                    RGBText.Text = string.Format("{0:X2}", (int)Data[58 + BaseAddress]) + string.Format("{0:X2}", (int)Data[59 + BaseAddress]) + string.Format("{0:X2}", (int)Data[60 + BaseAddress]);
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[58 + BaseAddress], Data[59 + BaseAddress], Data[60 + BaseAddress]));
                    FindColorPoint(Data[58 + BaseAddress], Data[59 + BaseAddress], Data[60 + BaseAddress]);
                }
            }
            else if (MyButton.Name == "C3")
            {
                if (LOGOB.IsChecked.Value)
                {
                    RGBText.Text = string.Format("{0:X2}", (int)Data[34 + BaseAddress]) + string.Format("{0:X2}", (int)Data[35 + BaseAddress]) + string.Format("{0:X2}", (int)Data[36 + BaseAddress]);
                    LOGO.Background = new SolidColorBrush(Color.FromArgb(255, Data[34 + BaseAddress], Data[35 + BaseAddress], Data[36 + BaseAddress]));
                    FindColorPoint(Data[34 + BaseAddress], Data[35 + BaseAddress], Data[36 + BaseAddress]);
                }
                else if (WheelB.IsChecked.Value)
                {
                    RGBText.Text = string.Format("{0:X2}", (int)Data[61 + BaseAddress]) + string.Format("{0:X2}", (int)Data[62 + BaseAddress]) + string.Format("{0:X2}", (int)Data[63 + BaseAddress]);
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[61 + BaseAddress], Data[62 + BaseAddress], Data[63 + BaseAddress]));
                    FindColorPoint(Data[61 + BaseAddress], Data[62 + BaseAddress], Data[63 + BaseAddress]);
                }
            }
            else if (MyButton.Name == "C4")
            {
                if (LOGOB.IsChecked.Value)
                {
                    RGBText.Text = string.Format("{0:X2}", (int)Data[37 + BaseAddress]) + string.Format("{0:X2}", (int)Data[38 + BaseAddress]) + string.Format("{0:X2}", (int)Data[39 + BaseAddress]);
                    LOGO.Background = new SolidColorBrush(Color.FromArgb(255, Data[37 + BaseAddress], Data[38 + BaseAddress], Data[39 + BaseAddress]));
                    FindColorPoint(Data[37 + BaseAddress], Data[38 + BaseAddress], Data[39 + BaseAddress]);
                }
                else if (WheelB.IsChecked.Value)
                {
                    RGBText.Text = string.Format("{0:X2}", (int)Data[64 + BaseAddress]) + string.Format("{0:X2}", (int)Data[65 + BaseAddress]) + string.Format("{0:X2}", (int)Data[66 + BaseAddress]);
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[64 + BaseAddress], Data[65 + BaseAddress], Data[66 + BaseAddress]));
                    FindColorPoint(Data[64 + BaseAddress], Data[65 + BaseAddress], Data[66 + BaseAddress]);
                }
            }
            else if (MyButton.Name == "C5")
            {
                if (LOGOB.IsChecked.Value)
                {
                    RGBText.Text = string.Format("{0:X2}", (int)Data[40 + BaseAddress]) + string.Format("{0:X2}", (int)Data[41 + BaseAddress]) + string.Format("{0:X2}", (int)Data[42 + BaseAddress]);
                    LOGO.Background = new SolidColorBrush(Color.FromArgb(255, Data[40 + BaseAddress], Data[41 + BaseAddress], Data[42 + BaseAddress]));
                    FindColorPoint(Data[40 + BaseAddress], Data[41 + BaseAddress], Data[42 + BaseAddress]);
                }
                else if (WheelB.IsChecked.Value)
                {
                    RGBText.Text = string.Format("{0:X2}", (int)Data[67 + BaseAddress]) + string.Format("{0:X2}", (int)Data[68 + BaseAddress]) + string.Format("{0:X2}", (int)Data[69 + BaseAddress]);
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[67 + BaseAddress], Data[68 + BaseAddress], Data[69 + BaseAddress]));
                    FindColorPoint(Data[67 + BaseAddress], Data[68 + BaseAddress], Data[69 + BaseAddress]);
                }
            }
            else if (MyButton.Name == "C6")
            {
                if (LOGOB.IsChecked.Value)
                {
                    RGBText.Text = string.Format("{0:X2}", (int)Data[43 + BaseAddress]) + string.Format("{0:X2}", (int)Data[44 + BaseAddress]) + string.Format("{0:X2}", (int)Data[45 + BaseAddress]);
                    LOGO.Background = new SolidColorBrush(Color.FromArgb(255, Data[43 + BaseAddress], Data[44 + BaseAddress], Data[45 + BaseAddress]));
                    FindColorPoint(Data[43 + BaseAddress], Data[44 + BaseAddress], Data[45 + BaseAddress]);
                }
                else if (WheelB.IsChecked.Value)
                {
                    RGBText.Text = string.Format("{0:X2}", (int)Data[70 + BaseAddress]) + string.Format("{0:X2}", (int)Data[71 + BaseAddress]) + string.Format("{0:X2}", (int)Data[72 + BaseAddress]);
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[70 + BaseAddress], Data[71 + BaseAddress], Data[72 + BaseAddress]));
                    FindColorPoint(Data[70 + BaseAddress], Data[71 + BaseAddress], Data[72 + BaseAddress]);
                }
            }
            else if (MyButton.Name == "C7")
            {
                if (LOGOB.IsChecked.Value)
                {
                    RGBText.Text = string.Format("{0:X2}", (int)Data[46 + BaseAddress]) + string.Format("{0:X2}", (int)Data[47 + BaseAddress]) + string.Format("{0:X2}", (int)Data[48 + BaseAddress]);
                    LOGO.Background = new SolidColorBrush(Color.FromArgb(255, Data[46 + BaseAddress], Data[47 + BaseAddress], Data[48 + BaseAddress]));
                    FindColorPoint(Data[46 + BaseAddress], Data[47 + BaseAddress], Data[48 + BaseAddress]);

                }
                else if (WheelB.IsChecked.Value)
                {
                    RGBText.Text = string.Format("{0:X2}", (int)Data[73 + BaseAddress]) + string.Format("{0:X2}", (int)Data[74 + BaseAddress]) + string.Format("{0:X2}", (int)Data[75 + BaseAddress]);
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[73 + BaseAddress], Data[74 + BaseAddress], Data[75 + BaseAddress]));
                    FindColorPoint(Data[73 + BaseAddress], Data[74 + BaseAddress], Data[75 + BaseAddress]);
                }
            }
            else if (MyButton.Name == "C8")
            {
                if (LOGOB.IsChecked.Value)
                {
                    // Slot 8 is the last one: offsets 49..51 for the logo, 76..78 for the wheel.
                    RGBText.Text = string.Format("{0:X2}", (int)Data[49 + BaseAddress]) + string.Format("{0:X2}", (int)Data[50 + BaseAddress]) + string.Format("{0:X2}", (int)Data[51 + BaseAddress]);
                    LOGO.Background = new SolidColorBrush(Color.FromArgb(255, Data[49 + BaseAddress], Data[50 + BaseAddress], Data[51 + BaseAddress]));
                    FindColorPoint(Data[49 + BaseAddress], Data[50 + BaseAddress], Data[51 + BaseAddress]);
                }
                else if (WheelB.IsChecked.Value)
                {
                    RGBText.Text = string.Format("{0:X2}", (int)Data[76 + BaseAddress]) + string.Format("{0:X2}", (int)Data[77 + BaseAddress]) + string.Format("{0:X2}", (int)Data[78 + BaseAddress]);
                    Wheel.Background = new SolidColorBrush(Color.FromArgb(255, Data[76 + BaseAddress], Data[77 + BaseAddress], Data[78 + BaseAddress]));
                    FindColorPoint(Data[76 + BaseAddress], Data[77 + BaseAddress], Data[78 + BaseAddress]);
                }
            }


            //光源指令
            MainPage.Define.CommandDelay = 3;
            // Every branch, slot selection included, ends by sending offsets 17 to 72 and enabling
            // OK.
            for (int i = 17; i < 73; i++)
            {
                byte[] Command =
                {
                                0,
                                (byte)0xc4,0x0F, 0x00, (byte)i,Data[i+BaseAddress]
                            };
                MainPage.Functions.SetFeature(Command, MainPage.Define.MouseDevice, 9);
            }
            MainPage.Define.CommandDelay = 10;
            OK.IsEnabled = true;
            }
            catch (SystemException) { };
        }

        /// <summary>
        /// Reverse of slider_ValueChanged. It looks for a hue and picker pixel whose generated
        /// colour, truncated to int, equals (RR, RG, RB), then moves the slider and the circle
        /// there. It tries 217 × 168 × 168 ≈ 6.1 million combinations on the UI thread. A later
        /// hue's hit replaces an earlier one, so pure white, which every hue produces at row 0 and
        /// column 0, ends on hue 216. With no hit at all, the hue, X and Y stay 0.
        /// </summary>
        private void FindColorPoint(byte RR, byte RG, byte RB)
        {
            int X = 0;
            int Y = 0;
            int Guag = 0;
            // Outer loop over the 217 hues in colorarray; the index of the last matching hue
            // becomes the slider value.
            for (int i = 0; i < 217; i++)
            {
                // Finish is reset for every hue, so each hue is searched afresh and stops at its
                // own first match.
                bool Finish = false;
                double Rr = colorarray[i * 3];
                double Rg = colorarray[i * 3 + 1];
                double Rb = colorarray[i * 3 + 2];

                double Rrr = 255;
                double Rrg = 255;
                double Rrb = 255;
                for (int j = 0; j < 168; j++)
                {
                    if (Finish == false)
                    {
                        // Row j sets the grey level at the k = 0 end, from 255 at j = 0 down to 0
                        // at j = 167.
                        Rrr = 255 * ((168.0 - 1 - j) / (168 - 1));
                        Rrg = 255 * ((168.0 - 1 - j) / (168 - 1));
                        Rrb = 255 * ((168.0 - 1 - j) / (168 - 1));
                        for (int k = 0; k < 168; k++)
                        {
                            // Column k blends linearly from that grey toward the hue, scaled by
                            // the same row factor. This formula has to stay identical to the one
                            // in slider_ValueChanged, or stored colours stop being found.
                            int colorRR = (int)(Rrr - (Rrr - Rr * (168.0 - 1 - j) / (168 - 1)) / (168 - 1) * k);
                            int colorRG = (int)(Rrg - (Rrg - Rg * (168.0 - 1 - j) / (168 - 1)) / (168 - 1) * k);
                            int colorRB = (int)(Rrb - (Rrb - Rb * (168.0 - 1 - j) / (168 - 1)) / (168 - 1) * k);
                            // All three channels must match exactly, so a colour typed into
                            // RGBText that the picker cannot produce is not found.
                            if (colorRR == RR && colorRG == RG && colorRB == RB)
                            {
                                Finish = true;
                                // Search indices map to bitmap pixels mirrored on both axes,
                                // matching SetPixel(167 − j, 167 − i) in slider_ValueChanged: k =
                                // 0, j = 0 is pixel (167, 167).
                                X = 168 - k - 1;
                                Y = 168 - j - 1;
                                Guag = i;
                                break;
                            }
                        }
                    }
                }
            }
            // A change here runs slider_ValueChanged, which redraws the picker; RGBText is kept
            // as it was and no colour is stored.
            if (slider.Value != Guag)
            {
                string KeepText = RGBText.Text;
                RGBText.TextChanged -= new TextChangedEventHandler(RGBText_TextChanged);
                slider.Value = Guag;
                RGBText.Text = KeepText;
                RGBText.TextChanged += new TextChangedEventHandler(RGBText_TextChanged);
            }
            // The circle's margin counts back from 181 and from 255 (static layout) or 305 (other
            // modes), so a larger pixel coordinate moves the circle left or up.
            if (StaticR.IsChecked.Value)
                Circle.Margin = new Thickness(181d - X, 255d - Y, 0, 0);
            else
                Circle.Margin = new Thickness(181d - X, 305d - Y, 0, 0);
        }
        /// <summary>
        /// Redraws the picker for the hue under the slider. Within each row the pixel at x = 0 is
        /// the hue and the pixel at x = 167 is grey, and the whole row is darkened by its distance
        /// from the bottom. The bottom-right corner is therefore white, the bottom-left corner the
        /// pure hue, and the top row black. RGBText is then set to the pure hue, which stores it
        /// unless FindColorPoint has detached the handler.
        /// </summary>
        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double ColorR, ColorG, ColorB = 0;

            // The slider value is truncated to a column of the colorbar strip, on the same row 2
            // the constructor reads.
            ColorR = Properties.Resources.colorbar.GetPixel((int)slider.Value, 2).R;
            ColorG = Properties.Resources.colorbar.GetPixel((int)slider.Value, 2).G;
            ColorB = Properties.Resources.colorbar.GetPixel((int)slider.Value, 2).B;
            double Br = 255, Bg = 255, Bb = 255;
            for (int i = 0; i < 168; i++)
            {
                Br = 255; Bg = 255; Bb = 255;
                Br = 255 * ((168 - 1 - i) / (168 - 1.0));
                Bg = 255 * ((168 - 1 - i) / (168 - 1.0));
                Bb = 255 * ((168 - 1 - i) / (168 - 1.0));

                for (int j = 0; j < 168; j++)
                {
                    // Worked point for a red hue (255, 0, 0) at i = 0, j = 83: green = 255 −
                    // 255/167·83 ≈ 128.3, truncated to 128, so pixel (84, 167) is about (255, 128,
                    // 128).
                    ColorBitmap1.SetPixel(167 - j, 167 - i, System.Drawing.Color.FromArgb(255, (int)(Br - (Br - ColorR * (168 - 1 - i) / (168 - 1.0)) / (168 - 1.0) * j), (int)(Bg - (Bg - ColorG * (168 - 1 - i) / (168 - 1.0)) / (168 - 1.0) * j), (int)(Bb - (Bb - ColorB * (168 - 1 - i) / (168 - 1.0)) / (168 - 1.0) * j)));
                }
            }

            ImageBrush LabelColor = new ImageBrush();
            // The GDI bitmap from GetHbitmap is turned into a WPF BitmapSource and released with
            // DeleteObject once that source has been created.
            IntPtr HBitmap = ColorBitmap1.GetHbitmap();
            LabelColor.ImageSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(HBitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            DeleteObject(HBitmap);
            colorbg.Background = LabelColor;
            LabelColor = null;
            // Hex text of the pure hue, with two upper-case digits per channel.
            RGBText.Text = string.Format("{0:X2}", (int)ColorR) + string.Format("{0:X2}", (int)ColorG) + string.Format("{0:X2}", (int)ColorB);

        }
        private void colorbg_MouseMove(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// Hides the marker circle while the button is down; releasing the button or leaving the
        /// picker shows it again.
        /// </summary>
        private void colorbg_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Circle.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Picks the colour under the pointer when the button is released. The position is clamped
        /// and the pixel is read from ColorBitmap1 into RGBText, whose handler stores the colour
        /// into Data through PathColor. That store must happen before the burst at the end, which
        /// sends the new colour to the device.
        /// </summary>
        private void colorbg_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Pointer position in colorbg's own coordinates, so (0,0) is the picker's top-left
            // corner.
            Point point = Mouse.GetPosition(colorbg);
            if (point.X < 0)
                point.X = 0;
            if (point.Y < 0)
                point.Y = 0;
            if (point.X >= 217)
                point.X = 217;
            if (point.Y >= 218)
                point.Y = 217;
            // Three GetPixel reads of the same point build the hex text, so (255, 128, 128)
            // becomes FF8080.
            RGBText.Text = string.Format("{0:X2}", (int)(ColorBitmap1.GetPixel((int)point.X, (int)point.Y).R)) + string.Format("{0:X2}", (int)(ColorBitmap1.GetPixel((int)point.X, (int)point.Y).G)) + string.Format("{0:X2}", (int)(ColorBitmap1.GetPixel((int)point.X, (int)point.Y).B));
            // The circle uses the same offsets as in FindColorPoint.
            if (StaticR.IsChecked.Value)
                Circle.Margin = new Thickness(181d - point.X, 255d - point.Y, 0, 0);
            else
                Circle.Margin = new Thickness(181d - point.X, 305d - point.Y, 0, 0);
            Circle.Visibility = Visibility.Visible;
            MainPage.Define.CommandDelay = 3;
            for (int i = 17; i < 73; i++)
            {
                byte[] Command =
                {
                            0,
                            (byte)0xc4,0x0F, 0x00, (byte)(i),Data[i+BaseAddress]
                        };
                MainPage.Functions.SetFeature(Command, MainPage.Define.MouseDevice, 9);
            }
            MainPage.Define.CommandDelay = 10;
        }
        /// <summary>
        /// Shows the circle hidden by the mouse-down again once the pointer leaves the picker.
        /// </summary>
        private void colorbg_MouseLeave(object sender, MouseEventArgs e)
        {
            Circle.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Stores a colour into the checked target and refreshes its swatches and pulse bar. Static
        /// mode always writes slot 1. Pulse mode writes the checked C radio's slot: slot k starts
        /// at offset 25 + 3k for the logo and 52 + 3k for the wheel. Off and spectrum write nothing
        /// to Data but still repaint the swatches. Nothing is sent to the device from here.
        /// </summary>
        private void PathColor(byte R, byte G, byte B)
        {
            if (StaticR.IsChecked.Value)
            {
                if (LOGOB.IsChecked.Value)
                {
                    Data[BaseAddress + 28] = (byte)(R);
                    Data[BaseAddress + 29] = (byte)(G);
                    Data[BaseAddress + 30] = (byte)(B);
                }
                else if (WheelB.IsChecked.Value)
                {
                    Data[BaseAddress + 55] = (byte)(R);
                    Data[BaseAddress + 56] = (byte)(G);
                    Data[BaseAddress + 57] = (byte)(B);
                }
            }
            else if (PulseR.IsChecked.Value)
            {
                // In pulse mode the first checked radio among C1..C8 decides the slot; when none
                // is checked, nothing is written.
                if (LOGOB.IsChecked.Value)
                {
                    if (C1.IsChecked.Value)
                    {
                        Data[28 + BaseAddress] = R;
                        Data[29 + BaseAddress] = G;
                        Data[30 + BaseAddress] = B;
                    }
                    else if (C2.IsChecked.Value)
                    {
                        Data[31 + BaseAddress] = R;
                        Data[32 + BaseAddress] = G;
                        Data[33 + BaseAddress] = B;
                    }
                    else if (C3.IsChecked.Value)
                    {
                        Data[34 + BaseAddress] = R;
                        Data[35 + BaseAddress] = G;
                        Data[36 + BaseAddress] = B;
                    }
                    else if (C4.IsChecked.Value)
                    {
                        Data[37 + BaseAddress] = R;
                        Data[38 + BaseAddress] = G;
                        Data[39 + BaseAddress] = B;
                    }
                    else if (C5.IsChecked.Value)
                    {
                        Data[40 + BaseAddress] = R;
                        Data[41 + BaseAddress] = G;
                        Data[42 + BaseAddress] = B;
                    }
                    else if (C6.IsChecked.Value)
                    {
                        Data[43 + BaseAddress] = R;
                        Data[44 + BaseAddress] = G;
                        Data[45 + BaseAddress] = B;
                    }
                    else if (C7.IsChecked.Value)
                    {
                        Data[46 + BaseAddress] = R;
                        Data[47 + BaseAddress] = G;
                        Data[48 + BaseAddress] = B;
                    }
                    else if (C8.IsChecked.Value)
                    {
                        Data[49 + BaseAddress] = R;
                        Data[50 + BaseAddress] = G;
                        Data[51 + BaseAddress] = B;
                    }
                }
                else if (WheelB.IsChecked.Value)
                {
                    if (C1.IsChecked.Value)
                    {
                        Data[55 + BaseAddress] = R;
                        Data[56 + BaseAddress] = G;
                        Data[57 + BaseAddress] = B;
                    }
                    else if (C2.IsChecked.Value)
                    {
                        Data[58 + BaseAddress] = R;
                        Data[59 + BaseAddress] = G;
                        Data[60 + BaseAddress] = B;
                    }
                    else if (C3.IsChecked.Value)
                    {
                        Data[61 + BaseAddress] = R;
                        Data[62 + BaseAddress] = G;
                        Data[63 + BaseAddress] = B;
                    }
                    else if (C4.IsChecked.Value)
                    {
                        Data[64 + BaseAddress] = R;
                        Data[65 + BaseAddress] = G;
                        Data[66 + BaseAddress] = B;
                    }
                    else if (C5.IsChecked.Value)
                    {
                        Data[67 + BaseAddress] = R;
                        Data[68 + BaseAddress] = G;
                        Data[69 + BaseAddress] = B;
                    }
                    else if (C6.IsChecked.Value)
                    {
                        Data[70 + BaseAddress] = R;
                        Data[71 + BaseAddress] = G;
                        Data[72 + BaseAddress] = B;
                    }
                    else if (C7.IsChecked.Value)
                    {
                        Data[73 + BaseAddress] = R;
                        Data[74 + BaseAddress] = G;
                        Data[75 + BaseAddress] = B;
                    }
                    else if (C8.IsChecked.Value)
                    {
                        Data[76 + BaseAddress] = R;
                        Data[77 + BaseAddress] = G;
                        Data[78 + BaseAddress] = B;
                    }
                }
            }
            // The pulse bar is rebuilt for the target in every mode, so each colour change also
            // enables OK through ShowCustomPulse.
            if (LOGOB.IsChecked.Value)
            {
                LOGO.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                LOGOB.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                ShowCustomPulse(27);
            }
            else if (WheelB.IsChecked.Value)
            {
                Wheel.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                WheelB.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                ShowCustomPulse(54);
            }
            OK.IsEnabled = true;
        }
        /// <summary>
        /// Turns six hex digits into the three decimal boxes and stores the colour. Non-hex
        /// characters are stripped, and the pairs at characters 1–2, 3–4 and 5–6 become R, G and B.
        /// A missing pair becomes 0, so FF8 gives 255, 0, 0. The boxes' handler is detached while
        /// they are written so it cannot re-enter and rewrite RGBText. On any other failure the
        /// text resets to 000000.
        /// </summary>
        private void RGBText_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox MyButton = (TextBox)sender;
            try
            {
                // When characters were removed, this assignment raises TextChanged again. The
                // nested pass parses the clean text, and the outer pass then repeats the same
                // work.
                MyButton.Text = new Regex("[^A-Fa-f0-9]").Replace(MyButton.Text, "");

                // -= with a new delegate removes the existing subscription, because delegates to
                // the same method on the same instance compare equal.
                RText.TextChanged -= new TextChangedEventHandler(RText_TextChanged);
                GText.TextChanged -= new TextChangedEventHandler(RText_TextChanged);
                BText.TextChanged -= new TextChangedEventHandler(RText_TextChanged);

                try
                {
                    // Each pair is read in base 16, so "8C" becomes 140.
                    RText.Text = Convert.ToByte(MyButton.Text.Substring(0, 2), 16).ToString();
                }
                catch (Exception)
                {
                    RText.Text = "0";
                }
                try
                {
                    GText.Text = Convert.ToByte(MyButton.Text.Substring(2, 2), 16).ToString();
                }
                catch (Exception)
                {
                    GText.Text = "0";
                }
                try
                {
                    BText.Text = Convert.ToByte(MyButton.Text.Substring(4, 2), 16).ToString();
                }
                catch (Exception)
                {
                    BText.Text = "0";
                }
                RText.TextChanged += new TextChangedEventHandler(RText_TextChanged);
                GText.TextChanged += new TextChangedEventHandler(RText_TextChanged);
                BText.TextChanged += new TextChangedEventHandler(RText_TextChanged);
                // The boxes now hold decimal strings from 0 to 255, so these conversions succeed.
                PathColor(Convert.ToByte(RText.Text), Convert.ToByte(GText.Text), Convert.ToByte(BText.Text));
            }
            catch (Exception)
            {
                // If the text differed, setting 000000 raises this handler again, and that pass
                // stores black through PathColor.
                MyButton.Text = "000000";
            }
        }

        /// <summary>
        /// Rebuilds RGBText from the decimal R, G and B boxes while the window is active; all three
        /// boxes share this handler. An empty box or a value over 255 makes Convert.ToByte throw,
        /// and the edited box is reset to 0, so 300 in R becomes 0. The rebuilt hex text raises
        /// RGBText_TextChanged, which stores the colour and rewrites the boxes with this handler
        /// detached.
        /// </summary>
        private void RText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (IsActive)
            {
                TextBox MyButton = (TextBox)sender;
                try
                {
                    // Keeps digits only; when characters were removed, the assignment raises this
                    // handler again.
                    MyButton.Text = new Regex("[^0-9]").Replace(MyButton.Text, "");
                    // Stores the colour before RGBText is refreshed; RGBText_TextChanged then
                    // stores the same values again.
                    PathColor(Convert.ToByte(RText.Text), Convert.ToByte(GText.Text), Convert.ToByte(BText.Text));
                    RGBText.Text = string.Format("{0:X2}", (int)Convert.ToByte((RText.Text))) + string.Format("{0:X2}", (int)Convert.ToByte((GText.Text))) + string.Format("{0:X2}", (int)Convert.ToByte((BText.Text)));
                }
                catch (Exception)
                {
                    // Resetting to 0 raises this handler again with a value that converts.
                    MyButton.Text = "0";
                }
                // Runs after the catch as well, so RGBText is rebuilt from whatever the boxes hold
                // at this point.
                RGBText.Text = string.Format("{0:X2}", (int)Convert.ToByte((RText.Text))) + string.Format("{0:X2}", (int)Convert.ToByte((GText.Text))) + string.Format("{0:X2}", (int)Convert.ToByte((BText.Text)));
            }
        }

        private void STime_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox MyButton = (TextBox)sender;
            try
            {
                // Only digits are kept, because OK reads this text with int.TryParse as whole
                // minutes.
                MyButton.Text = new Regex("[^0-9]").Replace(MyButton.Text, "");
            }
            catch (Exception)
            {
                // Fallback text, 1 minute, used if the strip fails.
                MyButton.Text = "1";
            }
            // Any edit to the time enables OK; the value is read only when OK is pressed.
            OK.IsEnabled = true;
        }

        /// <summary>
        /// Hover preview of the wheel's link line, drawn only while the wheel is not the checked
        /// target; leaving clears it on the same condition.
        /// </summary>
        private void WheelB_MouseEnter(object sender, MouseEventArgs e)
        {
            if (WheelB.IsChecked != true)
                MainPage.LabelSet.BackGround(LinkI, new Uri("pack://application:,,,/Resources/L10MAIR/LightWheelLine.png", UriKind.Absolute), Color1);
        }
        private void WheelB_MouseLeave(object sender, MouseEventArgs e)
        {
            if (WheelB.IsChecked != true)
                LinkI.Background = null;
        }
        /// <summary>
        /// Same hover preview for the logo's link line in LinkII.
        /// </summary>
        private void LOGOB_MouseEnter(object sender, MouseEventArgs e)
        {
            if (LOGOB.IsChecked != true)
                MainPage.LabelSet.BackGround(LinkII, new Uri("pack://application:,,,/Resources/VENTUS R/VentusR-Light-Lin2.png", UriKind.Absolute), Color1);
        }
        private void LOGOB_MouseLeave(object sender, MouseEventArgs e)
        {
            if (LOGOB.IsChecked != true)
                LinkII.Background = null;
        }
        /// <summary>
        /// Switches the edited target while the window is active. The target's button shows an
        /// image when the second hex digit of its mode byte is 4 (mode 4 formats as "04"), and
        /// otherwise its first colour. Its link line is drawn, and the shared controls are reloaded
        /// from that target by initWheel or initLogo.
        /// </summary>
        private void LOGOB_Checked(object sender, RoutedEventArgs e)
        {
            if (IsActive)
            {
                RadioButton MyButton = (RadioButton)sender;
                if (MyButton.Name == "WheelB")   //噴滾輪
                {
                    if (string.Format("{0:X2}", (int)Data[BaseAddress + 52]).Substring(1, 1) == "4")
                    {
                        MainPage.LabelSet.BackGround(WheelB, new Uri("pack://application:,,,/Resources/WL10M/ill.png", UriKind.Absolute));
                    }
                    else
                    {
                        WheelB.Background = new SolidColorBrush(Color.FromRgb(Data[BaseAddress + 55], Data[BaseAddress + 56], Data[BaseAddress + 57]));
                    }
                    MainPage.LabelSet.BackGround(LinkI, new Uri("pack://application:,,,/Resources/L10MAIR/LightWheelLine.png", UriKind.Absolute), Color1);
                    initWheel();
                }
                else if (MyButton.Name == "LOGOB")
                {

                    if (string.Format("{0:X2}", (int)Data[BaseAddress + 25]).Substring(1, 1) == "4")
                    {
                        MainPage.LabelSet.BackGround(LOGOB, new Uri("pack://application:,,,/Resources/WL10M/ill.png", UriKind.Absolute));
                    }
                    else
                    {
                        LOGOB.Background = new SolidColorBrush(Color.FromRgb(Data[BaseAddress + 28], Data[BaseAddress + 29], Data[BaseAddress + 30]));
                    }
                    MainPage.LabelSet.BackGround(LinkII, new Uri("pack://application:,,,/Resources/VENTUS R/VentusR-Light-Lin2.png", UriKind.Absolute), Color1);
                    // Loads brightness, speed, RGB text and picker for the logo; initData makes
                    // the same call.
                    initLogo();
                }
            }
        }
        /// <summary>
        /// Clears the link line of whichever target radio was unchecked, while the window is
        /// active.
        /// </summary>
        private void LOGOB_Unchecked(object sender, RoutedEventArgs e)
        {
            if (IsActive)
            {
                RadioButton MyButton = (RadioButton)sender;
                if (MyButton.Name == "WheelB")   //噴滾輪
                {
                    LinkI.Background = null;
                }
                else if (MyButton.Name == "LOGOB")
                {
                    LinkII.Background = null;
                }
            }
        }

        /// <summary>
        /// Stops the preview timer when the dialog closes; a started DispatcherTimer keeps ticking
        /// until it is stopped.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ShowLEDMode.Stop();
        }

        /// <summary>
        /// Runs once the window has a handle: it installs WndProc on that handle, disables OK and
        /// starts the preview animation. Handlers reached while the profile loaded can have enabled
        /// OK, so it is disabled here and the first later edit enables it again.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            source.AddHook(WndProc);
            OK.IsEnabled = false;
            // The timer starts only after the hook and the OK setup, so the first tick draws from
            // a fully loaded Data.
            ShowLEDMode.Start();
        }

    }
}
