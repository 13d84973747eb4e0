/*
 * Edits the four lighting zones of the current profile's 256-byte record in a private copy and
 * sends every change to the mouse as it happens. The constructor samples a 217-colour bar, copies
 * the profile and checks Zone1, whose handler loads that zone's mode and colour into the radios,
 * the hex box and the picker. A colour can come from the hue slider while it is under the mouse,
 * the 168 × 168 gradient, or the hex and decimal boxes. Each of these paths ends in PathColor,
 * reached either directly from the decimal boxes or through the hex box's TextChanged handler. The
 * field Zone, set by the zone radios, decides which four bytes every handler reads and writes.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Point = System.Windows.Point;

namespace PritaTix.WindowControl.VOLOS
{
    /// <summary>
    /// LightOption.xaml 的互動邏輯
    /// The colour picker, the live C4 0F 00 writes and the OK/Cancel handling follow VENTUSZ's
    /// LightOption; the zone record is VOLOS's own.
    /// </summary>
    public partial class LightOption : System.Windows.Window
    {
        /// <summary>
        /// Data is the working copy of the profile buffer; RawData keeps the bytes as passed in.
        /// </summary>
        byte[] Data;
        byte[] RawData;
        /// <summary>
        /// Last pointer position from Window_MouseMove, read by the drag test on left-button down.
        /// </summary>
        Point WindowMouseXY = new Point(0, 0);
        SolidColorBrush Color1 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        /// <summary>
        /// Absolute start of the current profile's record in the buffer, for example 512 for
        /// profile 2. initData computes it again.
        /// </summary>
        int BaseAddress = 256 * MainPage.Define.NowProfile;
        /// <summary>
        /// Redrawn for the selected hue by slider_ValueChanged and sampled by the gradient mouse
        /// handlers, so valid pixel coordinates are 0 to 167.
        /// </summary>
        Bitmap ColorBitmap1 = new Bitmap(168, 168);
        /// <summary>
        /// Releases the GDI bitmap handle that GetHbitmap creates on every redraw.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
        byte[] colorarray = new byte[651];
        /// <summary>
        /// The four lighting zones of a 256-byte VOLOS profile, four bytes each: the mode at +0
        /// and the colour R, G, B at +1 to +3. The mode is 0 for off, 3 for battle mode, and
        /// otherwise the value NormalB in VOLOS.xaml.cs writes: 2 at offset 46 and 1 at the others.
        /// </summary>
        readonly int[] ZoneAddress = { 38, 42, 46, 50 };
        readonly byte[] ZoneOn = { 1, 1, 2, 1 };
        /// <summary>
        /// Index into ZoneAddress of the zone being edited.
        /// </summary>
        int Zone = 0;

        private void PathUIString()
        {
            MainPage.Functions.PathUIString(MainG.Children);
        }

        public LightOption(byte[] Profile)
        {
            // Must run first, because the calls below touch named controls.
            this.InitializeComponent();
            // One sample per column of pixel row 2 of the bar, giving the hue table that the
            // slider value indexes.
            for (int I = 0; I < 217; I++)
            {
                colorarray[I * 3] = Properties.Resources.colorbar.GetPixel(I, 2).R;
                colorarray[1 + I * 3] = Properties.Resources.colorbar.GetPixel(I, 2).G;
                colorarray[2 + I * 3] = Properties.Resources.colorbar.GetPixel(I, 2).B;
            }
            PathUIString();
            // initData runs before the window is loaded, so the radio events it raises update Data
            // and the controls while SendZone sends nothing.
            initData(Profile);
        }

        /// <summary>
        /// Copies Profile and shows the first zone. A zone in battle mode (3) is set back to its
        /// normal value, as THERON's and L10M's LightOption do, so the colours edited here are
        /// the ones shown; the colour bytes are kept.
        /// </summary>
        private void initData(byte[] Profile)
        {
            this.BaseAddress = 256 * MainPage.Define.NowProfile;

            // The caller passes the shared profile buffer. Edits go to this copy, and only OK
            // copies the zone bytes back.
            this.Data = new byte[Profile.Length];
            this.RawData = new byte[Profile.Length];
            for (int I = 0; I < this.Data.Length; I++)
            {
                this.Data[I] = Profile[I];
                this.RawData[I] = Profile[I];
            }
            // For example, in profile 1 zone index 2 is read at 256 + 46 = 302; a 3 there becomes
            // 2.
            for (int I = 0; I < 4; I++)
            {
                if (this.Data[ZoneAddress[I] + this.BaseAddress] == 3)
                {
                    this.Data[ZoneAddress[I] + this.BaseAddress] = ZoneOn[I];
                }
                ShowZoneColour(I);
            }
            // False then true forces the Checked event when Zone1 is already checked.
            this.Zone1.IsChecked = false;
            this.Zone1.IsChecked = true;
        }

        /// <summary>
        /// Paints zone I's radio with its colour, or black when the zone is off.
        /// </summary>
        private void ShowZoneColour(int I)
        {
            RadioButton[] ZoneB = { Zone1, Zone2, Zone3, Zone4 };
            // Mode 0 paints black whatever the colour bytes hold.
            if (this.Data[ZoneAddress[I] + this.BaseAddress] == 0)
            {
                ZoneB[I].Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
            }
            else
            {
                // For zone 0 of profile 0, the colour is read from bytes 39, 40 and 41.
                ZoneB[I].Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, this.Data[ZoneAddress[I] + 1 + this.BaseAddress], this.Data[ZoneAddress[I] + 2 + this.BaseAddress], this.Data[ZoneAddress[I] + 3 + this.BaseAddress]));
            }
        }

        /// <summary>
        /// Sends the edited zone's four bytes to the mouse at once, in VOLOS BattleB's form
        /// {0, C4, 0F, 00, offset in profile, value}. Nothing is sent before the window is loaded.
        /// </summary>
        private void SendZone()
        {
            // Without this guard, the radio events raised by initData during construction would
            // write to the device.
            if (!this.IsLoaded)
            {
                return;
            }
            for (int I = 0; I < 4; I++)
            {
                // The packet carries the in-profile offset, 42 to 45 for zone index 1, while the
                // value is read at BaseAddress plus that offset.
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)(ZoneAddress[Zone] + I), this.Data[ZoneAddress[Zone] + I + this.BaseAddress] }, MainPage.Define.MouseDevice, 9);
            }
        }

        private void Zone_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton L1 = (RadioButton)sender;
            // Relies on the radio names Zone1 to Zone4: "Zone3" gives Substring(4) = "3", so Zone
            // = 2.
            this.Zone = Convert.ToInt32(L1.Name.Substring(4)) - 1;
            byte R = this.Data[ZoneAddress[Zone] + 1 + this.BaseAddress];
            byte G = this.Data[ZoneAddress[Zone] + 2 + this.BaseAddress];
            byte B = this.Data[ZoneAddress[Zone] + 3 + this.BaseAddress];
            // Checking the mode radio that matches the zone runs LinkB_Checked, which writes the
            // same mode back; an already checked radio raises nothing.
            if (this.Data[ZoneAddress[Zone] + this.BaseAddress] == 0)
            {
                this.Off.IsChecked = true;
            }
            else
            {
                this.StaticR.IsChecked = true;
            }
            // Set here as well, because LinkB_Checked does not run when the matching mode radio
            // was already checked.
            this.ColorControl.Visibility = (this.Off.IsChecked == true) ? Visibility.Hidden : Visibility.Visible;
            // For 255, 128, 0 this gives "FF8000". A different text raises RGBText_TextChanged,
            // which stores the colour back through PathColor.
            this.RGBText.Text = R.ToString("X2") + G.ToString("X2") + B.ToString("X2");
            this.FindColorPoint(R, G, B);
        }

        private void OK_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press handled keeps it from reaching Window_MouseLeftButtonDown, so
            // pressing OK does not start a drag.
            e.Handled = true;
        }

        private void OK_MouseEnter(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), Color1);
        }

        private void OK_MouseLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), Color1);
        }

        /// <summary>
        /// OK writes the 16 zone bytes of the current profile into the shared
        /// EEPROMAddress.ProfileData; VOLOS's main window sends them to the device memory on its
        /// Apply/OK. Cancel sends the shared copy's zone bytes back, undoing the live writes.
        /// </summary>
        private void OK_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Label L1 = (Label)sender;
            // The OK and CANCEL labels share this handler. Any other name does nothing.
            if (L1.Name == "OK")
            {
                // Offsets 38 to 53 are 16 bytes, the four 4-byte zones starting at 38.
                for (int I = 38; I < 54; I++)
                {
                    EEPROM.EEPROMAddress.ProfileData[I + this.BaseAddress] = this.Data[I + this.BaseAddress];
                }
                DialogResult = true;
            }
            else if (L1.Name == "CANCEL")
            {
                for (int I = 38; I < 54; I++)
                {
                    // The shared buffer still holds the zone bytes as they were before this
                    // dialog, because edits went to Data only.
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)I, EEPROM.EEPROMAddress.ProfileData[I + this.BaseAddress] }, MainPage.Define.MouseDevice, 9);
                }
                DialogResult = false;
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Dragging starts only from the top strip, X < 359 and Y < 33.
                if ((this.WindowMouseXY.X < 359) & (this.WindowMouseXY.Y < 33))
                {
                    // DragMove throws InvalidOperationException when the left button is no longer
                    // down; the catch ignores that case.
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
        /// Off writes mode 0; StaticR lights an off zone with its normal mode and leaves a lit
        /// zone's mode as it is. Either way the zone is sent at once.
        /// </summary>
        private void LinkB_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton L1 = (RadioButton)sender;
            if (L1.Name == "Off")
            {
                // Only the mode byte is cleared, and the colour bytes are kept, so switching back
                // on shows the earlier colour.
                this.Data[ZoneAddress[Zone] + this.BaseAddress] = 0;
                this.ColorControl.Visibility = Visibility.Hidden;
            }
            else if (L1.Name == "StaticR")
            {
                if (this.Data[ZoneAddress[Zone] + this.BaseAddress] == 0)
                {
                    this.Data[ZoneAddress[Zone] + this.BaseAddress] = ZoneOn[Zone];
                }
                this.ColorControl.Visibility = Visibility.Visible;
            }
            ShowZoneColour(Zone);
            SendZone();
            // Any mode change makes the dialog's result worth saving.
            this.OK.IsEnabled = true;
        }

        /// <summary>
        /// Searches every hue's gradient for a pixel with exactly this colour, up to 217 × 168 ×
        /// 168 candidates. Each hue stops at its first matching row, but later hues overwrite P, X
        /// and Y, so the last matching hue wins. Pure white matches at J = 0 and K = 0 for every
        /// hue, which gives P = 216, X = Y = 167 and a margin of (14, 88). With no exact match,
        /// everything stays 0 and the marker goes to (181, 255).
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
                        OR = 255 * ((167 - J) / 167.0);
                        OG = 255 * ((167 - J) / 167.0);
                        OB = 255 * ((167 - J) / 167.0);

                        for (int K = 0; K < 168; K++)
                        {
                            int R = (int)(OR - ((OR - sR * (167 - J) / 167.0) / 167.0) * K);
                            int G = (int)(OG - ((OG - sG * (167 - J) / 167.0) / 167.0) * K);
                            int B = (int)(OB - ((OB - sB * (167 - J) / 167.0) / 167.0) * K);
                            if ((R == RR) & (G == RG) & (B == RB))
                            {
                                flag = true;
                                P = I;
                                Y = 167 - K;
                                // X holds the bitmap row and Y the bitmap column, which is the
                                // reverse of their names. The margin below uses the same 181/255
                                // mapping as the mouse handlers.
                                X = 167 - J;
                                break;
                            }

                        }
                    }
                }
            }
            if (this.slider.Value != P)
            {
                // Changing the value raises slider_ValueChanged, which redraws the gradient for
                // hue P.
                this.slider.Value = P;
            }
            this.Circle.Margin = new Thickness(181 - Y, 255 - X, 0, 0);
        }

        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The slider value is truncated to a hue index, which must stay within 0 to 216.
            double sR = colorarray[(int)(slider.Value) * 3];
            double sG = colorarray[1 + (int)(slider.Value) * 3];
            double sB = colorarray[2 + (int)(slider.Value) * 3];
            double OR = 255;
            double OG = 255;
            double OB = 255;

            for (int J = 0; J < 168; J++)
            {
                // Row J scales brightness by (167 - J) / 167: full at J = 0, black at J = 167.
                OR = 255 * ((167 - J) / 167.0);
                OG = 255 * ((167 - J) / 167.0);
                OB = 255 * ((167 - J) / 167.0);

                for (int K = 0; K < 168; K++)
                {
                    // Column K blends from grey at K = 0 to the scaled hue at K = 167, drawn
                    // mirrored at (167 - K, 167 - J). For red (255, 0, 0) at J = 0, K = 0 gives
                    // white at x = 167, and K = 167 gives pure red at x = 0.
                    this.ColorBitmap1.SetPixel(167 - K, 167 - J, System.Drawing.Color.FromArgb(255, (int)(OR - ((OR - sR * (167 - J) / 167.0) / 167.0) * K), (int)(OG - ((OG - sG * (167 - J) / 167.0) / 167.0) * K), (int)(OB - ((OB - sB * (167 - J) / 167.0) / 167.0) * K)));
                }
            }

            System.Windows.Media.ImageBrush pickerBrush = new System.Windows.Media.ImageBrush();
            IntPtr hBitmap = ColorBitmap1.GetHbitmap();
            pickerBrush.ImageSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            // The BitmapSource has already been built, so the handle is freed. Each GetHbitmap
            // call makes a new GDI object.
            DeleteObject(hBitmap);
            colorbg.Background = pickerBrush;
            pickerBrush = null;

            // Only a drag on the slider rewrites the colour. When FindColorPoint moves the slider,
            // the text is kept, and PathColor skips FindColorPoint during a slider drag, so the
            // two never chase each other.
            if (this.slider.IsMouseOver)
            {
                // The pure hue, the K = 167 pixel of row 0, becomes the zone colour through
                // RGBText_TextChanged.
                RGBText.Text = ((int)(sR)).ToString("X2") + ((int)(sG)).ToString("X2") + ((int)(sB)).ToString("X2");
            }
        }

        private void colorbg_MouseMove(object sender, MouseEventArgs e)
        {
            // The colour is picked only while the left button is held.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                System.Windows.Point X = Mouse.GetPosition(colorbg);
                // Clamped so GetPixel stays inside the bitmap: a pointer at (-5, 200) samples (0,
                // 167).
                if (X.X < 0) { X.X = 0; }
                if (X.Y < 0) { X.Y = 0; }
                if (X.X > 167) { X.X = 167; }
                if (X.Y > 167) { X.Y = 167; }

                // Each move rewrites the hex text, so the zone is sent to the mouse live during
                // the drag.
                RGBText.Text = ColorBitmap1.GetPixel((int)(X.X), (int)(X.Y)).R.ToString("X2") + ColorBitmap1.GetPixel((int)(X.X), (int)(X.Y)).G.ToString("X2") + ColorBitmap1.GetPixel((int)(X.X), (int)(X.Y)).B.ToString("X2");
                Circle.Margin = new Thickness(181 - X.X, 255 - X.Y, 0, 0);
            }
        }

        private void colorbg_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Hidden while pressing. It is shown again on release or when the pointer leaves the
            // gradient.
            Circle.Visibility = Visibility.Hidden;
        }

        private void colorbg_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Point X = Mouse.GetPosition(colorbg);
            if (X.X < 0) { X.X = 0; }
            if (X.Y < 0) { X.Y = 0; }
            if (X.X > 167) { X.X = 167; }
            if (X.Y > 167) { X.Y = 167; }
            // The colour is sampled again on release, so a click without a move also picks a
            // colour.
            RGBText.Text = ColorBitmap1.GetPixel((int)(X.X), (int)(X.Y)).R.ToString("X2") + ColorBitmap1.GetPixel((int)(X.X), (int)(X.Y)).G.ToString("X2") + ColorBitmap1.GetPixel((int)(X.X), (int)(X.Y)).B.ToString("X2");
            this.Circle.Margin = new Thickness(181 - X.X, 255 - X.Y, 0, 0);
            Circle.Visibility = Visibility.Visible;
        }

        private void colorbg_MouseLeave(object sender, MouseEventArgs e)
        {
            Circle.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Stores the colour in the edited zone's bytes +1 to +3 and sends the zone.
        /// </summary>
        private void PathColor(byte R, byte G, byte B)
        {
            this.Data[ZoneAddress[Zone] + 1 + this.BaseAddress] = R;
            this.Data[ZoneAddress[Zone] + 2 + this.BaseAddress] = G;
            this.Data[ZoneAddress[Zone] + 3 + this.BaseAddress] = B;
            ShowZoneColour(Zone);
            if (!slider.IsMouseOver)
            {
                this.FindColorPoint(R, G, B);
            }
            SendZone();

            this.OK.IsEnabled = true;
        }

        private void RGBText_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox text = (TextBox)sender;
            try
            {
                // Detached while the text is rewritten, so stripping non-hex characters does not
                // re-enter this handler.
                text.TextChanged -= RGBText_TextChanged;
                text.Text = new Regex("[^A-Fa-f0-9]").Replace(text.Text, "");
                text.TextChanged += RGBText_TextChanged;
                // The decimal boxes are filled with their handler off, so partial values never
                // reach PathColor; it runs once at the end.
                RText.TextChanged -= RText_TextChanged;
                GText.TextChanged -= RText_TextChanged;
                BText.TextChanged -= RText_TextChanged;
                // Short input fills only the leading channels, and the others keep their decimal
                // values: "FF8" sets R = 255 and G = 8 and leaves B. Empty text zeroes all three.
                // More than six digits match no case.
                switch (text.Text.Length)
                {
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
                this.PathColor(Convert.ToByte(RText.Text), Convert.ToByte(GText.Text), Convert.ToByte(BText.Text));
            }
            catch (Exception)
            {
                // Rewriting the text re-enters this handler, which sets all channels to 0 and
                // sends black.
                text.Text = "000000";
            }
        }

        private void RText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Box changes are ignored unless this window is the active one.
            if (this.IsActive)
            {
                TextBox text = (TextBox)sender;
                try
                {
                    // Non-digits are stripped. Empty text or a value above 255, such as "300",
                    // makes Convert.ToByte throw, and the catch sets the box to "0", which
                    // re-enters this handler.
                    text.Text = new Regex("[^0-9]").Replace(text.Text, "");
                    this.PathColor(Convert.ToByte(RText.Text), Convert.ToByte(GText.Text), Convert.ToByte(BText.Text));
                }
                catch (Exception)
                {
                    text.Text = "0";
                }
                // Rebuilds the hex text from the three boxes, for example 255, 128, 0 as "FF8000".
                // This runs RGBText_TextChanged with the box handlers detached.
                RGBText.Text = Convert.ToByte(RText.Text).ToString("X2") + Convert.ToByte(GText.Text).ToString("X2") + Convert.ToByte(BText.Text).ToString("X2");
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Settings made in the constructor enabled OK; it starts disabled.
            this.OK.IsEnabled = false;
        }
    }
}
