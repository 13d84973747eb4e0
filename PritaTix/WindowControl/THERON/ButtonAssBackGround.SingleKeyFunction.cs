/*
 * Event handlers for the button-assignment window. They turn the user's choices into bytes in the
 * profile buffer BProfileData and into the macro header in MacroData. A single-key choice is first
 * translated to an English label, then written as a type byte and a four-byte parameter block for
 * the current button in the current profile. A few of those choices also show or hide the
 * sensitivity, level and link controls. Launch-file choices go to the current user's registry,
 * while the level and macro-repeat choices open modal dialogs whose results are applied once the
 * dialog closes. Most handlers enable the Apply and OK buttons after a change, and clearing the
 * macro repeat choice disables them again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using System.Management;
using System.IO;
using System.Security;
using System.Resources;

namespace PritaTix.WindowControl.THERON
{
    /// <summary>
    /// ButtonAssBackGround.xaml 的互動邏輯
    /// </summary>
    public partial class ButtonAssBackGround : Window
    {
        /// <summary>
        /// Maps the chosen single-key function to one type byte and up to four parameter bytes for
        /// button ButtonNum in profile MainPage.Define.NowProfile. For the Temporary, level, rotate
        /// and on-the-fly choices it also sets which tuning controls are visible. The other choices
        /// leave the visibility of those controls as it was.
        /// </summary>
        private void SingleKeyFunction_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection reports index -1. In that case no byte is written, but the Apply
            // and OK buttons are still enabled at the end.
            if (((ComboBox)sender).SelectedIndex > -1)
            {
                // The shown item text is passed through MainPage.Language.ReturnEnglish, so the
                // branches below compare against English labels. Text that matches no branch
                // writes nothing.
                string TT = MainPage.Language.ReturnEnglish(((ComboBoxItem)((ComboBox)sender).Items[((ComboBox)sender).SelectedIndex]).Content.ToString());

                if (TT == "Click")
                {
                    // Each profile spans 64 bytes. The type byte for a button sits at 14 +
                    // ButtonNum, and its four parameter bytes start at 23 + 4 * ButtonNum. For
                    // example, with ButtonNum 2 and profile 1, the type goes to 14 + 2 + 64 = 80
                    // and the parameters to 95 through 98. Every branch that writes a block writes
                    // all four parameter bytes, so values left by an earlier choice are cleared.
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 1;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 1;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                }
                else if (TT == "Right Button")
                {
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 1;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 2;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                }
                else if (TT == "Scroll Button")
                {
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 1;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 4;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                }
                else if (TT == "Double Click")
                {
                    // Double Click is the one mouse choice with type 4, and it fills all four
                    // parameter bytes with 1, 2, 16 and 16. The single mouse actions above and
                    // below use type 1 with only the first byte set.
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 4;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 1;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 2;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 16;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 16;
                }
                else if (TT == "Backward")
                {
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 1;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 8;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                }
                else if (TT == "Forward")
                {
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 1;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 16;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                }
                else if (TT == "Scroll Up")
                {
                    // Scroll Up zeroes the type and every parameter byte. Scroll Down below
                    // differs only by a 1 in the first parameter byte.
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                }
                else if (TT == "Scroll Down")
                {
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 1;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                }
                else if (TT == "Volume Down")
                {
                    // Type 3 choices carry their code in the first parameter byte. Web Browser and
                    // Media Player also set the second byte, and the rest leave it zero.
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 3;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 234;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                }
                else if (TT == "Volume Up")
                {
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 3;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 233;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                }
                else if (TT == "Temporary")
                {
                    // The Temporary choice keeps the two parameter bytes already stored and only
                    // reads them. When both are equal, one shared slider is shown; otherwise
                    // separate X and Y sliders are loaded.
                    if (BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] == BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile])
                    {
                        Level.Visibility = System.Windows.Visibility.Hidden;
                        SenSlider.Visibility = System.Windows.Visibility.Visible;
                        ENXY.Visibility = System.Windows.Visibility.Visible;
                        LinkB2.Visibility = System.Windows.Visibility.Visible;
                        SenSliderGrid.Visibility = System.Windows.Visibility.Visible;
                        XY.Visibility = System.Windows.Visibility.Visible;
                        try
                        {
                            // Converts the stored byte to a slider position with
                            // A95PathSliderValue. Any SystemException from the conversion or from
                            // assigning the slider value is caught below.
                            SenSlider.Value = (double)MainPage.Functions.A95PathSliderValue( BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile]);
                        }
                        catch (SystemException)
                        {
                            // On failure both bytes are reset to 1. Because the two bytes are then
                            // equal, the next Temporary selection takes the shared-slider path.
                            BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 1;
                            BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 1;
                        }
                        // In the equal case the link button gets the LinkOFF image; the
                        // separate-slider case below uses LinkON.
                        MainPage.LabelSet.BackGround(LinkB2, new Uri(@"pack://application:,,,/Resources/VENTUSX/LinkOFF.png", UriKind.Absolute), Color1);
                    }
                    else
                    {
                        // Unequal bytes: the single slider and XY are hidden, and SenSliderX and
                        // SenSliderY are loaded from the first and second byte.
                        Level.Visibility = System.Windows.Visibility.Hidden;
                        SenSlider.Visibility = System.Windows.Visibility.Hidden;
                        ENXY.Visibility = System.Windows.Visibility.Visible;
                        LinkB2.Visibility = System.Windows.Visibility.Visible;
                        SenSliderGrid.Visibility = System.Windows.Visibility.Visible;
                        XY.Visibility = System.Windows.Visibility.Hidden;

                        try
                        {
                            SenSliderX.Value = (double)MainPage.Functions.A95PathSliderValue( BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile]);
                            SenSliderY.Value = (double)MainPage.Functions.A95PathSliderValue( BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile]);
                        }
                        catch (SystemException)
                        {
                            // The same reset to 1 and 1 is used when either per-axis conversion
                            // fails.
                            BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 1;
                            BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 1;
                        }
                        MainPage.LabelSet.BackGround(LinkB2, new Uri(@"pack://application:,,,/Resources/VENTUSX/LinkON.png", UriKind.Absolute), Color1);
                    }
                    // The type byte is written only after the visibility and slider handling. The
                    // parameter bytes keep their previous values unless the reset above ran.
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 16;
                }
                else if (TT == "Level up")
                {
                    // The level choices and Rotate show only the Level control and hide every
                    // sensitivity control. Their type bytes are 9, 10 and 11, with all parameters
                    // zero.
                    Level.Visibility = System.Windows.Visibility.Visible;
                    SenSlider.Visibility = System.Windows.Visibility.Hidden;
                    ENXY.Visibility = System.Windows.Visibility.Hidden;
                    LinkB2.Visibility = System.Windows.Visibility.Hidden;
                    SenSliderGrid.Visibility = System.Windows.Visibility.Hidden;
                    XY.Visibility = System.Windows.Visibility.Hidden;
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 9;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                }
                else if (TT == "Level down")
                {
                    Level.Visibility = System.Windows.Visibility.Visible;
                    SenSlider.Visibility = System.Windows.Visibility.Hidden;
                    ENXY.Visibility = System.Windows.Visibility.Hidden;
                    LinkB2.Visibility = System.Windows.Visibility.Hidden;
                    SenSliderGrid.Visibility = System.Windows.Visibility.Hidden;
                    XY.Visibility = System.Windows.Visibility.Hidden;
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 10;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                }
                else if (TT == "On The Fly")
                {
                    // On The Fly hides all six tuning controls and uses type 21 with a first
                    // parameter of 1.
                    Level.Visibility = System.Windows.Visibility.Hidden;
                    SenSlider.Visibility = System.Windows.Visibility.Hidden;
                    ENXY.Visibility = System.Windows.Visibility.Hidden;
                    LinkB2.Visibility = System.Windows.Visibility.Hidden;
                    SenSliderGrid.Visibility = System.Windows.Visibility.Hidden;
                    XY.Visibility = System.Windows.Visibility.Hidden;
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 21;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 1;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                }
                else if (TT == "Rotate")
                {
                    Level.Visibility = System.Windows.Visibility.Visible;
                    SenSlider.Visibility = System.Windows.Visibility.Hidden;
                    ENXY.Visibility = System.Windows.Visibility.Hidden;
                    LinkB2.Visibility = System.Windows.Visibility.Hidden;
                    SenSliderGrid.Visibility = System.Windows.Visibility.Hidden;
                    XY.Visibility = System.Windows.Visibility.Hidden;
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 11;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                }
                else if (TT == "Web Browser")
                {
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 3;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 35;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 2;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                }
                else if (TT == "Media Player")
                {
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 3;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 131;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 1;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                }
                else if (TT == "Play/ Pause")
                {
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 3;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 205;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                }
                else if (TT == "Next Track")
                {
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 3;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 181;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                }
                else if (TT == "Prev Track")
                {
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 3;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 182;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                }
                else if (TT == "Right Arrow")
                {
                    // Type 2 choices put a key value in the second parameter byte. The first byte
                    // is 0 for the arrows and refresh, and nonzero for the combined entries such
                    // as Web Browser Home, Copy, Paste, Alt-Tab and Show Desktop.
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 2;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 79;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                }
                else if (TT == "Left Arrow")
                {
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 2;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 80;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                }
                else if (TT == "Down Arrow")
                {
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 2;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 81;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                }
                else if (TT == "Up Arrow")
                {
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 2;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 82;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                }
                else if (TT == "Web Browser Home")
                {
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 2;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 4;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 74;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                }
                else if (TT == "Web Browser refresh")
                {
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 2;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 62;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                }
                else if (TT == "Copy")
                {
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 2;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 1;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 6;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    // Copy, Paste, Alt-Tab and Show Desktop also empty the AL1 text box. The other
                    // choices leave its text unchanged.
                    AL1.Text = "";
                }
                else if (TT == "Paste")
                {
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 2;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 1;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 25;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    AL1.Text = "";
                }
                else if (TT == "Alt-Tab")
                {
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 2;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 4;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 43;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    AL1.Text = "";
                }
                else if (TT == "Show Desktop")
                {
                    BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 2;
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 8;
                    BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 7;
                    BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    AL1.Text = "";
                }
            }
            // Reached for every selection change, including a cleared selection and unmatched
            // text.
            this.ApplyB.IsEnabled = true;
            this.OKB.IsEnabled = true;
        }

        /// <summary>
        /// Marks the mouse-down as handled so handlers further along the routed event's path do not
        /// receive it.
        /// </summary>
        private void Level_Copy_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Hover swaps the label background to the KeyAssLaunchON image, and leaving restores
        /// KeyAssLaunchOFF, both with the same Color1.
        /// </summary>
        private void Level_Copy_MouseEnter(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri(@"pack://application:,,,/Resources/VENTUSX/KeyAssLaunchON.png", UriKind.Absolute), Color1);
        }

        private void Level_Copy_MouseLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri(@"pack://application:,,,/Resources/VENTUSX/KeyAssLaunchOFF.png", UriKind.Absolute), Color1);
        }

        /// <summary>
        /// Makes sure the registry path Software, PelbeRex, GAMING MOUSE, ModelName exists under
        /// the current user. Each level is created, then the chain is reopened from the root with
        /// write access.
        /// </summary>
        private void Level_Copy_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // SelectLinkFile is called with false before any registry work. Its first element is
            // stored below as the App value and its second as the AppName value.
            String[] SelectFile;
            SelectFile = MainPage.WinFormControls.SelectLinkFile( false);

            // Each level of the key chain is created with CreateSubKey, then the chain is reopened
            // from Registry.CurrentUser with write access before the next level is added. The last
            // key is opened writable so SetValue can be used. None of the intermediate keys are
            // closed here.
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey("Software", true);
            rk = rk.CreateSubKey("PelbeRex");
            rk = Registry.CurrentUser;
            rk = rk.OpenSubKey("Software", true);
            rk = rk.OpenSubKey("PelbeRex", true);
            rk = rk.CreateSubKey("GAMING MOUSE");
            rk = Registry.CurrentUser;
            rk = rk.OpenSubKey("Software", true);
            rk = rk.OpenSubKey("PelbeRex", true);
            rk = rk.OpenSubKey("GAMING MOUSE", true);
            rk = rk.CreateSubKey(MainPage.Define.ModelName);
            rk = Registry.CurrentUser;
            rk = rk.OpenSubKey("Software", true);
            rk = rk.OpenSubKey("PelbeRex", true);
            rk = rk.OpenSubKey("GAMING MOUSE", true);
            rk = rk.OpenSubKey(MainPage.Define.ModelName, true);

            // Value names combine the profile and button numbers. For example, profile 2 and
            // button 5 give Profile2Button5App and Profile2Button5AppName under the model's key.
            rk.SetValue("Profile" + MainPage.Define.NowProfile.ToString() + "Button" + ButtonNum.ToString() + "App", SelectFile[0]);
            rk.SetValue("Profile" + MainPage.Define.NowProfile.ToString() + "Button" + ButtonNum.ToString() + "AppName", SelectFile[1]);
            // The launch target lives only in the registry and not in BProfileData, yet Apply and
            // OK are still enabled.
            this.ApplyB.IsEnabled = true;
            this.OKB.IsEnabled = true;

        }

        /// <summary>
        /// Opens the level dialog on the shared profile buffer. ShowDialog blocks until the dialog
        /// closes, so initData(EEPROM.EEPROMAddress.ProfileData) runs only after the dialog has
        /// finished with BProfileData.
        /// </summary>
        private void Level_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // BProfileData is passed to LevelSetting as the same array reference, since byte
            // arrays are reference types. Changes the dialog makes to its elements are therefore
            // visible here without copying back.
            LevelSet = new LevelSetting(BProfileData);
            LevelSet.Owner = this;
            LevelSet.ShowDialog();
            initData(EEPROM.EEPROMAddress.ProfileData);
            this.ApplyB.IsEnabled = true;
            this.OKB.IsEnabled = true;
        }

        /// <summary>
        /// Writes the repeat mode into the first two bytes of MacroData, which
        /// MAssign_SelectionChanged loads from a .mac file. MacroData therefore needs at least two
        /// bytes before any index other than -1 is chosen.
        /// </summary>
        private void MRepeat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.ApplyB.IsEnabled = true;
            this.OKB.IsEnabled = true;
            // Index 0 gives mode 5, index 2 mode 7 and index 3 mode 4, all with a zero second
            // byte. Index 1 gives mode 12 with the count from the MacroCount dialog.
            switch (MRepeat.SelectedIndex)
            {
                case 0:
                    MacroData[0] = 5;
                    MacroData[1] = 0;
                    break;
                case 1:
                    // The count dialog opens only while this window is active. Otherwise index 1
                    // leaves MacroData untouched, but Apply and OK stay enabled.
                    if (this.IsActive == true)
                    {
                        MacroWindow = new MacroCount();
                        MacroWindow.Owner = this;
                        MacroWindow.ShowDialog();
                        // The dialog's result decides the outcome. For example, if the user
                        // confirms with RepeatCount 3, MacroData becomes 12 then 3.
                        if (MacroWindow.DialogResult.Value == true)
                        {
                            MacroData[1] = MainPage.Define.RepeatCount;
                            MacroData[0] = 12;
                        }
                        else
                        {
                            // On cancel the selection falls back to index 0. Setting SelectedIndex
                            // raises this handler again, which writes mode 5 with a zero count.
                            MRepeat.SelectedIndex = 0;
                        }
                    }
                    break;
                case 2:
                    MacroData[1] = 0;
                    MacroData[0] = 7;
                    break;
                case 3:
                    MacroData[0] = 4;
                    MacroData[1] = 0;
                    break;
                // A cleared selection undoes the enabling done at the top of this handler, so
                // Apply and OK stay off until a repeat mode is chosen.
                case -1:
                    this.ApplyB.IsEnabled = false;
                    this.OKB.IsEnabled = false;
                    break;
            }
        }

        /// <summary>
        /// Loads the macro named by the chosen item's ToolTip, then forces the user to choose a
        /// repeat mode again.
        /// </summary>
        private void MAssign_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (MAssign.SelectedIndex > -1)
            {
                ComboBoxItem Index = new ComboBoxItem();
                // The file path is MacroFolder, then the ToolTip text, then .mac. The whole file
                // replaces MacroData, including any repeat bytes set earlier.
                MacroData = System.IO.File.ReadAllBytes(MainPage.Define.MacroFolder + ((ComboBoxItem)MAssign.Items[MAssign.SelectedIndex]).ToolTip + ".mac");
                MRepeat.IsEnabled = true;
                // Setting -1 raises MRepeat_SelectionChanged with index -1, which disables Apply
                // and OK. If MRepeat was already at -1, no change event fires and the buttons keep
                // their current state.
                MRepeat.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Every key press in AL1 is marked handled, so handlers further along the route never see
        /// it.
        /// </summary>
        private void AL1_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }
    }
}
