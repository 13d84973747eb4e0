/*
 * Event handlers for a WPF dialog that edits one button's assignment inside the byte buffer
 * BProfileData. The buffer is addressed in 64-byte blocks per profile
 * (MainPage.Define.NowProfile); a button's function byte sits at 14 + ButtonNum and its four
 * parameter bytes start at 23 + 4 * ButtonNum. The combo box, sliders, link toggles and radio
 * buttons write into that buffer, switch which panels are shown, and mostly re-enable Apply and
 * OK. Apply sends each byte that differs from BProfileRawData to MainPage.Define.MouseDevice as a
 * feature report, while OK copies changed bytes into EEPROM.EEPROMAddress.ProfileData and sets
 * DialogResult; both run only after WriteMacro returns true.
 */
namespace PritaTix.WindowControl.THERON
{
    public partial class ButtonAssBackGround : System.Windows.Window
    {
        /// <summary>
        /// Commits the edited buffer into the shared EEPROM.EEPROMAddress.ProfileData array and
        /// ends the dialog; unlike Apply it sends no feature reports itself.
        /// </summary>
        private void OKB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The wait cursor is an application-wide override, so every exit path below must put
            // the arrow back or it stays on screen.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            // A false result from WriteMacro aborts the commit, leaving ProfileData untouched and
            // the dialog open.
            if((WriteMacro() == false))
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                return;
            }
            // Indexes ProfileData with the same i, so ProfileData must be at least as long as
            // BProfileData or this loop throws partway through a copy.
            for (int i = 0; (this.BProfileData.Length > i); i = (i + 1))
            {
                // Only bytes that differ are assigned; equal bytes are skipped and the end
                // contents are the same either way.
                if ((BProfileData[i] != EEPROM.EEPROMAddress.ProfileData[i]))
                {
                    EEPROM.EEPROMAddress.ProfileData[i] = BProfileData[i];
                }
            }
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            // Setting DialogResult on a window opened with ShowDialog closes it and returns true
            // to the caller.
            this.DialogResult = new System.Nullable<bool>(true);
        }

        /// <summary>
        /// Pushes the edited buffer to the device straight away while keeping the dialog open, and
        /// uses BProfileRawData as the record of what the device already holds.
        /// </summary>
        private void ApplyB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            if((WriteMacro() == false))
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                return;
            }
            // BProfileRawData is read at every index of BProfileData, so it needs at least the
            // same length.
            for (int i = 0; (this.BProfileData.Length > i); i = (i + 1))
            {
                // Only changed bytes produce a report, and the raw copy is updated before sending,
                // so pressing Apply again with no edits sends nothing from this loop.
                if ((this.BProfileData[i] != this.BProfileRawData[i]))
                {
                    this.BProfileRawData[i] = this.BProfileData[i];
                    // Report layout: a leading 0, then 196 and 15, then 0, then the buffer index
                    // as a byte and the new value, sent to the mouse device with the argument 9.
                    MainPage.Functions.SetFeature(new byte[] {
                                0,
                                196,
                                15,
                                0,
                                ((byte)(i)),
                                BProfileData[i]}, MainPage.Define.MouseDevice, 9);
                }
            }
            // Always sent, even when the loop found no changes. Formatting BProfileData[0] as two
            // hex digits and parsing the second one gives its low nibble; for example 0x3A becomes
            // "3A", then "A", then 10.
            MainPage.Functions.SetFeature(new byte[] {
                        0,
                        196,
                        15,
                        1,
                        System.Convert.ToByte(string.Format("{0:X2}", BProfileData[0]).Substring(1, 1), 16)}, MainPage.Define.MouseDevice, 9);
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            // Disabled until one of the edit handlers below enables it again.
            this.ApplyB.IsEnabled = false;
        }

        /// <summary>
        /// Toggles a link label between its LinkOFF and LinkON images, detecting the current state
        /// from the image source path of the label's ImageBrush background.
        /// </summary>
        private void LinkB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            string switchKey = ((System.Windows.Controls.Label)(sender)).Background.GetValue(System.Windows.Media.ImageBrush.ImageSourceProperty).ToString();
            // A background whose image path contains neither file name changes nothing, but Apply
            // and OK are still enabled at the end.
            if(switchKey.Contains("LinkOFF.png"))
            {
                // Only LinkB2 also changes the sensitivity layout; other link labels just swap
                // their image.
                if((((System.Windows.Controls.Label)(sender)).Name == "LinkB2"))
                {
                    this.SenSliderGrid.Visibility = System.Windows.Visibility.Visible;
                    this.SenSlider.Visibility = System.Windows.Visibility.Hidden;
                    this.XY.Visibility = System.Windows.Visibility.Hidden;
                    // Linking off splits the single value into separate X and Y sliders, and both
                    // start from the shared value so the two axes match at first.
                    this.SenSliderX.Value = this.SenSlider.Value;
                    this.SenSliderY.Value = this.SenSlider.Value;
                }
                MainPage.LabelSet.BackGround((System.Windows.Controls.Label)(sender), new System.Uri("pack://application:,,,/Resources/VENTUSX/LinkON.png", System.UriKind.Absolute), this.Color1);
            }
            else
            {
                // Going back to linked shows the single slider again with the X value, so a Y
                // value that differed from X is not carried over to the slider.
                if(switchKey.Contains("LinkON.png"))
                {
                    if((((System.Windows.Controls.Label)(sender)).Name == "LinkB2"))
                    {
                        this.SenSliderGrid.Visibility = System.Windows.Visibility.Hidden;
                        this.SenSlider.Visibility = System.Windows.Visibility.Visible;
                        this.XY.Visibility = System.Windows.Visibility.Visible;
                        this.SenSlider.Value = this.SenSliderX.Value;
                    }
                    MainPage.LabelSet.BackGround((System.Windows.Controls.Label)(sender), new System.Uri("pack://application:,,,/Resources/VENTUSX/LinkOFF.png", System.UriKind.Absolute), this.Color1);
                }
            }
            // Runs for every click, whether or not the image changed.
            this.ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        /// <summary>
        /// Shared by the three sensitivity sliders; the sender's Name decides which parameter bytes
        /// of the current button are written.
        /// </summary>
        private void SenSlider_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {
            // Skips everything while any of the X, Y or XY labels is still null, for example while
            // the window's elements are still being created. The rounding assignment that follows
            // raises ValueChanged once more with the whole number, and that second pass finds
            // nothing left to round.
            if((((X != null) 
                        && (Y != null)) 
                        && (XY != null)))
            {
                ((System.Windows.Controls.Slider)(sender)).Value = System.Convert.ToInt32(((System.Windows.Controls.Slider)(sender)).Value);
                // SenSliderX writes only the first parameter byte, 23 + 4 * ButtonNum + 64 *
                // NowProfile; with ButtonNum 2 and NowProfile 1 that is 23 + 8 + 64 = 95.
                if ((((System.Windows.Controls.Slider)(sender)).Name == "SenSliderX"))
                {
                    // Moves the value label along the slider track at 5.8 units per step from a
                    // left edge of 11; a value of 1 gives 11 and a value of 11 gives 69.
                    X.Margin = new System.Windows.Thickness((double)(11 + ((((System.Windows.Controls.Slider)(sender)).Value - 1) * 5.8)), 4, 0, 0);
                    X.Content = MainPage.Functions.PathDPIValue(((System.Windows.Controls.Slider)(sender)).Value);
                    BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = MainPage.Functions.A95PathDPIValue(((System.Windows.Controls.Slider)(sender)).Value);
                }
                else
                {
                    if ((((System.Windows.Controls.Slider)(sender)).Name == "SenSliderY"))
                    {
                        Y.Margin = new System.Windows.Thickness((double)(11 + ((((System.Windows.Controls.Slider)(sender)).Value - 1) * 5.8)), 33, 0, 0);
                        Y.Content = MainPage.Functions.PathDPIValue(((System.Windows.Controls.Slider)(sender)).Value);
                        // SenSliderY writes the byte right after the X byte, 96 in the same
                        // example.
                        BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = MainPage.Functions.A95PathDPIValue(((System.Windows.Controls.Slider)(sender)).Value);
                    }
                    else
                    {
                        if ((((System.Windows.Controls.Slider)(sender)).Name == "SenSlider"))
                        {
                            // The linked slider's label uses a left edge of 109 and a top of 178
                            // instead of the split sliders' positions.
                            XY.Margin = new System.Windows.Thickness((double)(109 + ((((System.Windows.Controls.Slider)(sender)).Value - 1) * 5.8)), 178, 0, 0);
                            XY.Content = MainPage.Functions.PathDPIValue(((System.Windows.Controls.Slider)(sender)).Value);
                            // With the axes linked, the one value is converted once per byte and
                            // stored to both the X and Y bytes.
                            BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = MainPage.Functions.A95PathDPIValue(((System.Windows.Controls.Slider)(sender)).Value);
                            BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = MainPage.Functions.A95PathDPIValue(((System.Windows.Controls.Slider)(sender)).Value);
                        }
                    }
                }
            }
            // These run even when the null guard skipped the update.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        /// <summary>
        /// Reacts to the function-type combo box: each index writes a function code into byte 14 +
        /// ButtonNum of the current profile, clears or sets the four parameter bytes, and shows the
        /// matching panel. An index of -1 or above 7 changes nothing.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // switchKey is reused: first it holds the combo selection, and in case 0 it is
            // overwritten with ButtonNum to choose the default for that button.
            int switchKey = ((System.Windows.Controls.ComboBox)(sender)).SelectedIndex;
            switch (switchKey)
            {
                // Restores the button's default action. Buttons 0 to 4 get function 1 with a
                // single bit in the first parameter byte (1, 2, 4, 8, 16, i.e. 1 shifted left by
                // ButtonNum); button 5 gets 9, button 6 gets 10, and buttons 7 and 8 get 255 with
                // all parameters zero.
                case 0:
                    switchKey = this.ButtonNum;
                    // A ButtonNum outside 0 to 8 matches no case, so no bytes are written, but the
                    // panels are still hidden and Apply and OK enabled below.
                    switch (switchKey)
                    {
                        case 0:
                            BProfileData[14 + this.ButtonNum + 64 * MainPage.Define.NowProfile] = 1;
                            BProfileData[23 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 1;
                            BProfileData[24 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            BProfileData[25 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            BProfileData[26 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            break;
                        case 1:
                            BProfileData[14 + this.ButtonNum + 64 * MainPage.Define.NowProfile] = 1;
                            BProfileData[23 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 2;
                            BProfileData[24 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            BProfileData[25 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            BProfileData[26 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            break;
                        case 2:
                            BProfileData[14 + this.ButtonNum + 64 * MainPage.Define.NowProfile] = 1;
                            BProfileData[23 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 4;
                            BProfileData[24 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            BProfileData[25 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            BProfileData[26 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            break;
                        case 3:
                            BProfileData[14 + this.ButtonNum + 64 * MainPage.Define.NowProfile] = 1;
                            BProfileData[23 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 8;
                            BProfileData[24 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            BProfileData[25 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            BProfileData[26 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            break;
                        case 4:
                            BProfileData[14 + this.ButtonNum + 64 * MainPage.Define.NowProfile] = 1;
                            BProfileData[23 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 16;
                            BProfileData[24 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            BProfileData[25 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            BProfileData[26 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            break;
                        case 5:
                            BProfileData[14 + this.ButtonNum + 64 * MainPage.Define.NowProfile] = 9;
                            BProfileData[23 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            BProfileData[24 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            BProfileData[25 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            BProfileData[26 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            break;
                        case 6:
                            BProfileData[14 + this.ButtonNum + 64 * MainPage.Define.NowProfile] = 10;
                            BProfileData[23 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            BProfileData[24 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            BProfileData[25 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            BProfileData[26 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            break;
                        case 7:
                            BProfileData[14 + this.ButtonNum + 64 * MainPage.Define.NowProfile] = 255;
                            BProfileData[23 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            BProfileData[24 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            BProfileData[25 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            BProfileData[26 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            break;
                        case 8:
                            BProfileData[14 + this.ButtonNum + 64 * MainPage.Define.NowProfile] = 255;
                            BProfileData[23 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            BProfileData[24 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            BProfileData[25 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            BProfileData[26 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                            break;
                    }
                    // The default action needs no extra input, so all four option panels are
                    // hidden.
                    this.SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    this.Macro.Visibility = System.Windows.Visibility.Hidden;
                    this.Launch.Visibility = System.Windows.Visibility.Hidden;
                    this.SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                // Macro assignment: ListMacro runs before the bytes are written, function code 6
                // is stored, and the parameter bytes are zeroed.
                case 1:
                    this.ListMacro();
                    this.BProfileData[14 + this.ButtonNum + 64 * MainPage.Define.NowProfile] = 6;
                    this.BProfileData[23 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    this.BProfileData[24 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    this.BProfileData[25 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    this.BProfileData[26 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    this.SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    this.Macro.Visibility = System.Windows.Visibility.Visible;
                    this.Launch.Visibility = System.Windows.Visibility.Hidden;
                    this.SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                // Single key: no profile bytes are written and Apply and OK are left as they are
                // here; MRB_Checked sets them from the key selection.
                case 2:
                    // Makes sure one of the two radio buttons is checked, defaulting to MRB, so
                    // the single-key panel never opens with neither mode chosen.
                    if (((this.MRB.IsChecked.Value == false) 
                                && (this.KRB.IsChecked.Value == false)))
                    {
                        this.MRB.IsChecked = true;
                    }
                    this.SingleKey.Visibility = System.Windows.Visibility.Visible;
                    this.Macro.Visibility = System.Windows.Visibility.Hidden;
                    this.Launch.Visibility = System.Windows.Visibility.Hidden;
                    this.SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    break;
                // Sensitivity: the current function code is read back to preselect SenFunction
                // instead of being overwritten, so an existing sensitivity assignment keeps its
                // choice.
                case 3:
                    this.SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    this.Macro.Visibility = System.Windows.Visibility.Hidden;
                    this.Launch.Visibility = System.Windows.Visibility.Hidden;
                    // Maps function codes to list positions: 16 to 0, 9 to 1, 10 to 2, 21 to 3 and
                    // 11 to 4; any other code falls back to position 1.
                    switch (this.BProfileData[14 + this.ButtonNum + 64 * MainPage.Define.NowProfile])
                    {
                        case 9:
                            SenFunction.SelectedIndex = 1;
                            break;
                        case 10:
                            SenFunction.SelectedIndex = 2;
                            break;
                        case 11:
                            SenFunction.SelectedIndex = 4;
                            break;
                        case 16:
                            SenFunction.SelectedIndex = 0;
                            break;
                        case 21:
                            SenFunction.SelectedIndex = 3;
                            break;
                        default:
                            SenFunction.SelectedIndex = 1;
                            break;
                    }
                    // No bytes are written here; this index leaves the button's function and
                    // parameter bytes unchanged.
                    this.SenGrid.Visibility = System.Windows.Visibility.Visible;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                // Launch gets function code 15, zeroed parameters and the Launch panel.
                case 4:
                    this.BProfileData[14 + this.ButtonNum + 64 * MainPage.Define.NowProfile] = 15;
                    this.BProfileData[23 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    this.BProfileData[24 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    this.BProfileData[25 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    this.BProfileData[26 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    this.SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    this.Macro.Visibility = System.Windows.Visibility.Hidden;
                    this.Launch.Visibility = System.Windows.Visibility.Visible;
                    this.SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                // Cases 5 and 6 store codes 13 and 14 with zeroed parameters and need no panel, so
                // all four are hidden.
                case 5:
                    this.BProfileData[14 + this.ButtonNum + 64 * MainPage.Define.NowProfile] = 13;
                    this.BProfileData[23 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    this.BProfileData[24 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    this.BProfileData[25 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    this.BProfileData[26 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    this.SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    this.Macro.Visibility = System.Windows.Visibility.Hidden;
                    this.Launch.Visibility = System.Windows.Visibility.Hidden;
                    this.SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 6:
                    this.BProfileData[14 + this.ButtonNum + 64 * MainPage.Define.NowProfile] = 14;
                    this.BProfileData[23 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    this.BProfileData[24 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    this.BProfileData[25 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    this.BProfileData[26 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    this.SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    this.Macro.Visibility = System.Windows.Visibility.Hidden;
                    this.Launch.Visibility = System.Windows.Visibility.Hidden;
                    this.SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                // Writes 255, the same code case 0 writes for buttons 7 and 8.
                case 7:
                    this.BProfileData[14 + this.ButtonNum + 64 * MainPage.Define.NowProfile] = 255;
                    this.BProfileData[23 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    this.BProfileData[24 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    this.BProfileData[25 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    this.BProfileData[26 + 4 * this.ButtonNum + 64 * MainPage.Define.NowProfile] = 0;
                    this.SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    this.Macro.Visibility = System.Windows.Visibility.Hidden;
                    this.Launch.Visibility = System.Windows.Visibility.Hidden;
                    this.SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
            }
        }

        /// <summary>
        /// Switches the single-key panel between MRB mode (SingleKeyFunction) and KRB mode
        /// (SingleKeyFunction2 with CL1 and AL1), and sets Apply and OK from the enabled mode's
        /// input.
        /// </summary>
        private void MRB_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            // With MRB checked, only SingleKeyFunction is usable, and saving is allowed only once
            // it has a selection.
            if(MRB.IsChecked.Value)
            {
                SingleKeyFunction.IsEnabled = true;
                SingleKeyFunction2.IsEnabled = false;
                CL1.IsEnabled = false;
                AL1.IsEnabled = false;
                if(SingleKeyFunction.SelectedIndex == -1)
                {
                    ApplyB.IsEnabled = false;
                    OKB.IsEnabled = false;
                }
                else
                {
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                }
            }
            else
            {
                // If neither radio button is checked, nothing changes.
                if(KRB.IsChecked.Value)
                {
                    SingleKeyFunction2.IsEnabled = true;
                    SingleKeyFunction.IsEnabled = false;
                    CL1.IsEnabled = true;
                    AL1.IsEnabled = true;
                    if(SingleKeyFunction2.SelectedIndex == -1)
                    {
                        ApplyB.IsEnabled = false;
                        OKB.IsEnabled = false;
                    }
                    else
                    {
                        ApplyB.IsEnabled = true;
                        OKB.IsEnabled = true;
                    }
                    // This check runs last, so in KRB mode the final state of Apply and OK depends
                    // only on AL1.Text: any text disables them and empty text enables them,
                    // whatever the SingleKeyFunction2 check above set.
                    if((AL1.Text.ToString() != ""))
                    {
                        ApplyB.IsEnabled = false;
                        OKB.IsEnabled = false;
                    }
                    else
                    {
                        ApplyB.IsEnabled = true;
                        OKB.IsEnabled = true;
                    }
                }
            }
        }
    }
}
