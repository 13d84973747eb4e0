/*
 * A dialog edits the five-byte action record of one mouse button inside a private copy of a
 * profile's bytes, then sends the result to the mouse as feature reports. On load, switchProfile
 * decodes the record into combo boxes, radio buttons and sliders. Their change handlers write the
 * bytes back, so the controls and BProfileData stay in step. A hook in WndProc records keyboard
 * keys from raw input and reacts to two command messages. Apply sends the bytes that differ from
 * the BProfileRawData snapshot, OK also commits them to the EEPROM cache, and Cancel resends that
 * cache. Macro files go to the device in a separate macro report, and launch paths are kept in the
 * registry.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interop;
using System.IO;
using Microsoft.Win32;
using MainPage;

namespace PritaTix.WindowControl.VENTUSXBLUE {
    // The levels are edited in the Performace dialog: same constructor, and its OK commits into
    // the shared ProfileData that the caller reloads from.
    using LevelSetting = Performace;
    /// <summary>
    /// ButtonAssBackGround.xaml 的互動邏輯
    /// </summary>
    public partial class ButtonAssBackGround : System.Windows.Window
    {
        /// <summary>
        /// Pointer position relative to the window, refreshed on every mouse move.
        /// Window_MouseLeftButtonDown reads it to decide whether a press starts a drag. It starts
        /// at (0, 0), so a press that arrives before any move counts as inside the drag strip.
        /// </summary>
        private Point WindowMouseXY = new Point(0, 0);
        /// <summary>
        /// One white brush shared by every LabelSet.BackGround call in this window, both for the
        /// hover images of the buttons and for the two link images.
        /// </summary>
        private SolidColorBrush Color1 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        //-------------------------------------------------------------
        private byte[] BProfileData;
        /// <summary>
        /// This is a snapshot of what Apply last sent, and Apply sends only the bytes that differ
        /// from it. OK and Cancel also compare against the EEPROM cache, so they resend bytes
        /// Apply left different on the device.
        /// </summary>
        private byte[] BProfileRawData;
        /// <summary>
        /// Index of the edited button. It fixes the record offset 27 + 5 * ButtonNum, the macro
        /// slot, the macro cache array chosen on Apply and OK, and the registry value names for
        /// Launch. The switches here handle 0 to 7. A larger number still indexes the record, and
        /// it throws IndexOutOfRangeException once 31 + 5 * ButtonNum reaches the array length.
        /// </summary>
        private int ButtonNum;
        //--------------------------------------------------
        private Window LevelSet, MacroWindow;
        //----------
        private string MacroFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\PelbeRex\GAMING MOUSE\VENTUSXPLUS\Macro\";
        /// <summary>
        /// This holds the last key captured from raw input while the Keyboard option is checked.
        /// </summary>
        private Macro.Macrox KeyData = new Macro.Macrox();
        /// <summary>
        /// These are the launch path (index 0) and display name (index 1) as they stood in the
        /// registry when the record was loaded.
        /// </summary>
        private string[] LaunchApp = { "", "" };
        //----------
        private byte[] MacroData = new byte[240];
        private int filecount = 1;
        /// <summary>
        /// This opens the editor for button Num on a copy of the profile bytes in Data, and Data
        /// itself is never written. Changes reach the device only through Apply or OK, and Cancel
        /// sends the EEPROM cache back.
        /// </summary>
        public ButtonAssBackGround(byte[] Data, int Num)
        {
            // InitializeComponent creates every named control, and the sliders already raise
            // ValueChanged inside it. It therefore has to come before PathUIString, the S1 check
            // and the record load, because all of these touch those controls.
            InitializeComponent();
            PathUIString();
            //-------------------------------
            ButtonNum = Num;
            // Buttons 7 and 8 cannot take the Temporary sensitivity action. Collapsed removes the
            // item from the list instead of leaving a gap.
            if (ButtonNum == 7 || ButtonNum == 8)
            {
                S1.Visibility = Visibility.Collapsed;
            }
            // ButtonNum is set above before loading, since every record offset is computed from
            // it. Loading sets every control, and the change handlers fired along the way may
            // rewrite the record. For example, Launch and Profile Switch come back with zeroed
            // parameters.
            initData(Data);
        }
        /// <summary>
        /// Thin wrapper that hands the children of MainG to Functions.PathUIString. The constructor
        /// is its only caller here, and it runs before any record is decoded into the controls.
        /// </summary>
        private void PathUIString()
        {
            Functions.PathUIString(MainG.Children);
        }
        /// <summary>
        /// Fills MAssign with one item per macro file found below MacroFolder. It runs each time
        /// the Macro action is chosen, from ComboBox_SelectionChanged case 1. That includes the
        /// moment switchProfile loads a macro record, which happens just before the stored macro
        /// name is looked up in this list. MAssign_SelectionChanged later turns the chosen item
        /// back into a file path through its ToolTip.
        /// </summary>
        private void ListMacro()
        {
            // The list is rebuilt on every switch to Macro, which also clears the current
            // selection.
            MAssign.Items.Clear();
            // The search includes subfolders. The macro folder must exist, because
            // Directory.GetFiles throws DirectoryNotFoundException otherwise.
            string[] MacroList = Directory.GetFiles(MacroFolder, "*.mac", System.IO.SearchOption.AllDirectories);
            // Items follow the order that Directory.GetFiles returns. An empty folder leaves
            // MAssign with no items. No macro can then be chosen, so Apply and OK return early for
            // as long as the Macro action stays selected.
            for (int count = 0; MacroList.Length > count; count++)
            {
                System.Windows.Controls.ComboBoxItem Item = new System.Windows.Controls.ComboBoxItem();
                Item.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                Item.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                Item.Width = 212;
                Item.Height = 25;
                Item.MaxWidth = 212;
                Item.MinHeight = 25;
                Item.MaxWidth = 212;
                Item.MinHeight = 25;
                // TryFindResource returns null when no resource with that key is in scope. In that
                // case the item keeps the default ComboBoxItem style and nothing is thrown.
                Item.Style = (System.Windows.Style)TryFindResource("TtComboBoxItemII");
                Item.FontSize = 14;
                // The shown text is the path relative to the macro folder without ".mac", cut to
                // 28 characters, while the tooltip keeps it whole. Example:
                // "...\Macro\FPS\reload.mac" shows "FPS\reload". Replace removes every ".mac" in
                // the path, not just the extension.
                Item.Content = Functions.SmallerString(MacroList[count].Replace(@"\\", @"\").Replace(MacroFolder, "").Replace(".mac", ""), 28);
                // The ToolTip keeps the whole relative name, because MAssign_SelectionChanged
                // builds the file path from MacroFolder, this text and ".mac". A name cut by
                // SmallerString could not be used for that. Doubled backslashes are collapsed
                // first so that the MacroFolder prefix matches before it is removed.
                Item.ToolTip = MacroList[count].Replace(@"\\", @"\").Replace(MacroFolder, "").Replace(".mac", "");
                MAssign.Items.Add(Item);
                Item = null;
            }
        }
        /// <summary>
        /// Decodes the record of ButtonNum from BProfileData into the controls. It mostly sets
        /// SelectedIndex values and relies on the change handlers to show the right panel and to
        /// write the record again. The record can therefore come out slightly different from how it
        /// was loaded. It finishes by fetching LaunchApp through Functions.RunApp, which Cancel
        /// later writes back.
        /// </summary>
        private void switchProfile()
        {
            // Clearing the selections first makes the assignments below raise SelectionChanged
            // even when the index is the same as before. Those handlers rewrite the record and
            // rebuild the panels.
            Function.SelectedIndex = -1;
            SenFunction.SelectedIndex = -1;
            SingleKeyFunction.SelectedIndex = -1;
            // CL1 and AL1 are cleared because switchProfile runs again on a reload from WndProc
            // and after the level dialog. A key name left from the earlier record must not stay on
            // screen when the new record is not a recorded keyboard key.
            CL1.Content = "";
            AL1.Text = "";
            // Each button owns a 5-byte record at 27 + 5 * ButtonNum. Byte 0 is the action type
            // and bytes 1..4 are its parameters, so button 2 uses indices 37..41.
            byte data = BProfileData[27 + (5 * ButtonNum)];
            // Byte 0 chooses the branch. The Single Key types 0x00 to 0x04 open the Single Key
            // panel directly. The macro and sensitivity types go through Function and their own
            // lists, and the profile and launch types are set by Function alone.
            switch (data)
            {
                // Type 0x00 with parameter 0 or 1 is what the Scroll Up and Scroll Down items
                // write.
                case 0x00:
                    // A parameter other than 0 or 1 leaves SingleKeyFunction unselected. The
                    // Single Key panel still opens with the Mouse option checked.
                    data = BProfileData[28 + (5 * ButtonNum)];
                    switch (data)
                    {
                        case 0x00:
                            SingleKeyFunction.SelectedIndex = 6;
                            break;
                        case 0x01:
                            SingleKeyFunction.SelectedIndex = 7;
                            break;
                    }
                    // The option and the list entry are set before Function. When
                    // ComboBox_SelectionChanged case 2 runs, it finds Mouse already checked and
                    // leaves it alone. That case writes no bytes, so the record written by the
                    // SingleKeyFunction handler stands.
                    MRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;
                // Type 0x01 is a mouse button bitmask. It is read with the same byte values that
                // SingleKeyFunction_SelectionChanged writes for Click, Right Button, Scroll
                // Button, Backward and Forward. Index 3 is not set here; only type 0x04 below
                // selects it.
                case 0x01:
                    data = BProfileData[28 + (5 * ButtonNum)];
                    switch (data)
                    {
                        case 0x01:
                            // Selecting an entry runs SingleKeyFunction_SelectionChanged at once.
                            // That handler rewrites all five bytes of the record from the entry's
                            // name, so bytes 2 to 4 come back as zero even if the loaded record
                            // held something else there.
                            SingleKeyFunction.SelectedIndex = 0;
                            break;
                        case 0x02:
                            SingleKeyFunction.SelectedIndex = 1;
                            break;
                        case 0x04:
                            SingleKeyFunction.SelectedIndex = 2;
                            break;
                        case 0x08:
                            SingleKeyFunction.SelectedIndex = 4;
                            break;
                        case 0x10:
                            SingleKeyFunction.SelectedIndex = 5;
                            break;
                        // This parameter is recognised but selects no item.
                        case 0x03:
                            break;
                    }
                    MRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;
                // For a keyboard record the Keyboard option is checked first. That runs
                // MRB_Checked, which enables the keyboard preset list, CL1 and AL1 before the
                // record is matched against the presets.
                case 0x02:
                    KRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    // In a keyboard record, byte 1 is a modifier bitmask and byte 2 is a key code.
                    // The four arrow codes and 0x3E are matched on the key byte alone, while the
                    // other presets also need their exact modifier byte.
                    if (BProfileData[29 + (5 * ButtonNum)] == 0x4F)
                    {
                        KRB.IsChecked = true;
                        // Selecting a preset runs SingleKeyFunction_SelectionChanged, which
                        // rewrites all five record bytes with that preset's own values. A key
                        // stored together with a modifier that matches only on its key byte
                        // therefore comes back with the modifier byte the preset writes, not the
                        // one that was stored.
                        SingleKeyFunction2.SelectedIndex = 0;
                    }
                    else if (BProfileData[29 + (5 * ButtonNum)] == 0x50)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 1;
                    }
                    else if (BProfileData[29 + (5 * ButtonNum)] == 0x51)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 2;
                    }
                    else if (BProfileData[29 + (5 * ButtonNum)] == 0x52)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 3;
                    }
                    else if (BProfileData[29 + (5 * ButtonNum)] == 0x3e)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 5;
                    }
                    else if (BProfileData[29 + (5 * ButtonNum)] == 0x4A && BProfileData[28 + (5 * ButtonNum)] == 0x04)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 4;
                    }
                    else if (BProfileData[29 + (5 * ButtonNum)] == 0x06 && BProfileData[28 + (5 * ButtonNum)] == 0x01)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 6;
                    }
                    else if (BProfileData[29 + (5 * ButtonNum)] == 0x19 && BProfileData[28 + (5 * ButtonNum)] == 0x01)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 7;
                    }
                    else if (BProfileData[29 + (5 * ButtonNum)] == 0x2b && BProfileData[28 + (5 * ButtonNum)] == 0x04)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 8;
                    }
                    else if (BProfileData[29 + (5 * ButtonNum)] == 0x07 && BProfileData[28 + (5 * ButtonNum)] == 0x08)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 9;
                    }
                    else
                    {
                        // No preset matched here. With no modifier, the key byte is shown by name.
                        // A single modifier bit shows one of the names 112..119, one per bit from
                        // 0x01 to 0x80. Several bits together show nothing.
                        data = BProfileData[28 + (5 * ButtonNum)];
                        switch (data)
                        {
                            case 0x00:
                                // The key byte itself is the argument here. CL1 therefore shows
                                // the same byte that WndProc stored through GetKeyScanCode. The
                                // first element of the returned array is what CL1 shows.
                                string[] KeyData2 = MainPage.Macro.GetKeyData(BProfileData[29 + (5 * ButtonNum)]);
                                CL1.Content = KeyData2[0];
                                break;
                            case 0x01:
                                string[] KeyData3 = MainPage.Macro.GetKeyData(112);
                                CL1.Content = KeyData3[0];
                                break;
                            case 0x02:
                                string[] KeyData4 = MainPage.Macro.GetKeyData(113);
                                CL1.Content = KeyData4[0];
                                break;
                            case 0x04:
                                string[] KeyData5 = MainPage.Macro.GetKeyData(114);
                                CL1.Content = KeyData5[0];
                                break;
                            case 0x08:
                                string[] KeyData6 = MainPage.Macro.GetKeyData(115);
                                CL1.Content = KeyData6[0];
                                break;
                            case 0x10:
                                string[] KeyData7 = MainPage.Macro.GetKeyData(116);
                                CL1.Content = KeyData7[0];
                                break;
                            case 0x20:
                                string[] KeyData8 = MainPage.Macro.GetKeyData(117);
                                CL1.Content = KeyData8[0];
                                break;
                            case 0x40:
                                string[] KeyData9 = MainPage.Macro.GetKeyData(118);
                                CL1.Content = KeyData9[0];
                                break;
                            case 0x80:
                                string[] KeyData10 = MainPage.Macro.GetKeyData(119);
                                CL1.Content = KeyData10[0];
                                break;
                        }
                    }
                    break;
                case 0x03:
                    // Byte 2 decides how byte 1 is read. It is 0 for the Volume, Play/Pause and
                    // track items, 1 for Media Player (131 = 0x83) and 2 for Web Browser (35 =
                    // 0x23), matching what SingleKeyFunction_SelectionChanged writes.
                    data = BProfileData[29 + (5 * ButtonNum)];
                    switch (data)
                    {
                        // Selector 0 covers the volume and track keys. Selector values other than
                        // 0, 1 and 2 select no entry, yet the Single Key panel still opens below.
                        case 0x00:
                            data = BProfileData[28 + (5 * ButtonNum)];
                            switch (data)
                            {
                                // These byte 1 values match what the handler writes for Volume
                                // Down (0xEA), Volume Up (0xE9), Next Track (0xB5), Prev Track
                                // (0xB6) and Play/ Pause (0xCD). Any other value selects nothing
                                // and leaves the record as it was loaded.
                                case 0xEA:
                                    SingleKeyFunction.SelectedIndex = 9;
                                    break;
                                case 0xE9:
                                    SingleKeyFunction.SelectedIndex = 8;
                                    break;
                                case 0xB5:
                                    SingleKeyFunction.SelectedIndex = 13;
                                    break;
                                case 0xB6:
                                    SingleKeyFunction.SelectedIndex = 14;
                                    break;
                                case 0xCD:
                                    SingleKeyFunction.SelectedIndex = 12;
                                    break;
                            }
                            break;
                        case 0x01:
                            data = BProfileData[28 + (5 * ButtonNum)];
                            // Only 131 is accepted with selector 1. Any other byte 1 value leaves
                            // the list unselected.
                            if (data == 131)
                            {
                                SingleKeyFunction.SelectedIndex = 11;
                            }
                            break;
                        case 0x02:
                            data = BProfileData[28 + (5 * ButtonNum)];
                            if (data == 35)
                            {
                                SingleKeyFunction.SelectedIndex = 10;
                            }
                            break;
                    }
                    // Mouse is checked for media keys as well, because their entries sit in
                    // SingleKeyFunction, the list that MRB_Checked enables when Mouse is checked.
                    MRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;
                // Type 0x04 is recognised from the type alone, whatever its parameters are. The
                // entry at index 3 then rewrites the record through the shared handler, which
                // replaces the stored parameters with that entry's fixed ones.
                case 0x04:
                    MRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    SingleKeyFunction.SelectedIndex = 3;
                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case 0x06:
                    // Changing Function here runs ComboBox_SelectionChanged case 1, which calls
                    // ListMacro. The list has to be filled before the name search below.
                    Function.SelectedIndex = 1;
                    // The wait cursor covers the scan of the macro folder that Function has just
                    // started and the lookup below. It is cleared at the end of this case.
                    this.Cursor = System.Windows.Input.Cursors.Wait;
                    // GetMacro returns the stored macro name at index 0 and the repeat type, as
                    // text, at index 1. Both are used below.
                    string[] MacroName = Functions.GetMacro(Define.NowProfile, ButtonNum);
                    // The search stops at the first item whose text equals the stored name. If two
                    // files shorten to the same 28 characters, the one earlier in the list is
                    // taken.
                    for (int count = 0; MAssign.Items.Count > count; count++)
                    {
                        // The stored name is compared with the shown text, which SmallerString has
                        // cut to 28 characters. If nothing matches, MAssign stays unselected.
                        if (((System.Windows.Controls.ComboBoxItem)MAssign.Items[count]).Content.ToString() == MacroName[0])
                        {
                            // Selecting the item runs MAssign_SelectionChanged, which loads the
                            // file into MacroData and resets MRepeat to -1. The repeat switch
                            // below has to come after this line, or that reset would wipe the
                            // repeat choice.
                            MAssign.SelectedIndex = count;
                            break;
                        }
                    }
                    try
                    {
                        // This maps the stored repeat type to an MRepeat index, the reverse of
                        // MRepeat_SelectionChanged: 4 Toggle, 5 Play Once, 7 While Pressed, 12
                        // Repeat Count. A value that is not a number throws FormatException and
                        // leaves MRepeat as it was.
                        switch (Convert.ToInt32(MacroName[1]))
                        {
                            // Index 1 is Repeat Count. While the constructor runs the window is
                            // not active, so MRepeat_SelectionChanged skips the count dialog.
                            // MacroData[0] and [1] then keep the values the file supplied.
                            case 4: MRepeat.SelectedIndex = 3; break;
                            case 5: MRepeat.SelectedIndex = 0; break;
                            case 7: MRepeat.SelectedIndex = 2; break;
                            case 12: MRepeat.SelectedIndex = 1; break;
                            // A number outside the four known types also selects Play Once.
                            // MRepeat_SelectionChanged turns that into type 0x05 with value 0 in
                            // MacroData.
                            default: MRepeat.SelectedIndex = 0; break;
                        }
                    }
                    catch (System.SystemException) { }
                    this.Cursor = null;
                    break;
                // For the sensitivity types, Function is set first, and ComboBox_SelectionChanged
                // case 3 already picks SenFunction from the same type byte. The next assignment
                // names the same index and raises no further event. The entry chosen either way
                // writes the record through SingleKeyFunction_SelectionChanged.
                case 0x09:
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 1;
                    SingleKey.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = System.Windows.Visibility.Visible;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case 0x0A:
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 2;
                    SingleKey.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = System.Windows.Visibility.Visible;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case 0x0B:
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 4;
                    SingleKey.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = System.Windows.Visibility.Visible;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case 0x0C:
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 5;
                    SingleKey.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = System.Windows.Visibility.Visible;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;
                // Type 0x10 is Temporary. Its entry keeps bytes 1 and 2 and moves the sliders to
                // those levels. It chooses the linked view or the split view by whether the two
                // bytes are equal.
                case 0x10:
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 0;
                    SenGrid.Visibility = System.Windows.Visibility.Visible;
                    SingleKey.Visibility = Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case 0x15:
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 3;
                    SingleKey.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = System.Windows.Visibility.Visible;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case 0x0D:
                    // Selecting this index runs ComboBox_SelectionChanged, which writes the same
                    // type back with its parameters zeroed.
                    Function.SelectedIndex = 5;
                    break;
                // Type 0x0E opens as index 6 and type 0x0F as index 4. Both are written back with
                // zeroed parameters. For 0x0F the program to launch is kept only in the registry.
                case 0x0E:
                    Function.SelectedIndex = 6;
                    break;
                case 0x0F:
                    Function.SelectedIndex = 4;
                    break;
                default:
                    // Any type not listed above shows as Disable, and the change handler then
                    // writes 0xFF into the record.
                    Function.SelectedIndex = 7;
                    break;
            }
            // This is kept so Cancel can restore the registry values, because
            // Level_Copy_MouseLeftButtonUp overwrites them right away.
            LaunchApp = Functions.RunApp(Define.NowProfile, ButtonNum, false, Define.ModelName);
        }
        /// <summary>
        /// Both the working copy and the Apply snapshot become separate copies of Data. The
        /// controls are then rebuilt from the working copy.
        /// </summary>
        private void initData(byte[] Data)
        {
            // Element-wise copies keep this dialog's arrays apart from the caller's array. This
            // also holds for EEPROM.EEPROMAddress.ProfileData when WndProc reloads from it, so
            // edits here reach that array only when OK copies them. A null Data throws
            // NullReferenceException at Data.Length, and Data must reach at least index 31 + 5 *
            // ButtonNum.
            BProfileData = new byte[Data.Length];
            BProfileRawData = new byte[Data.Length];
            for (int count = 0; Data.Length > count; count++)
            {
                BProfileData[count] = Data[count];
                BProfileRawData[count] = Data[count];
            }
            // The handlers that switchProfile sets off write into BProfileData only. Any byte they
            // change therefore differs from the snapshot, and the next Apply sends it even though
            // the user changed nothing.
            switchProfile();
        }
        /// <summary>
        /// Message hook added in Window_Loaded. It never sets handled, so every message still
        /// reaches the window's normal processing, including the ones it acts on. It always returns
        /// zero.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // 0x00FF is WM_INPUT. The wParam values 0xA203 and 0xA303 are handled as commands on
            // this message, not as raw input.
            if (Msg == 0x00FF)
            {
                switch ((Int32)wParam)
                {
                    // This reloads from the EEPROM cache, dropping any unapplied edits, then
                    // passes the same message on to the first owned window if there is one.
                    case 0xA203:
                        // The wait cursor is shown only while the record is reloaded.
                        this.Cursor = Cursors.Wait;
                        // initData copies the cache, so later edits in this dialog do not change
                        // it. The reload also runs switchProfile again, which rebuilds the
                        // selections and, for a macro record, the macro list.
                        initData(EEPROM.EEPROMAddress.ProfileData);
                        this.Cursor = null;
                        // Only the first owned window receives the message; any further owned
                        // windows get nothing from here.
                        if (this.OwnedWindows.Count > 0)
                        {
                            IntPtr hWnd = new WindowInteropHelper(this.OwnedWindows[0]).Handle;
                            // PostMessage queues the message and returns without waiting for the
                            // owned window to handle it.
                            NativeMethods.PostMessage(hWnd, 0x00FF, wParam, lParam);
                        }
                        return (IntPtr.Zero);
                    // This command causes no reload here; it is only passed on.
                    case 0xA303:
                        if (this.OwnedWindows.Count > 0)
                        {
                            IntPtr hWnd = new WindowInteropHelper(this.OwnedWindows[0]).Handle;
                            NativeMethods.PostMessage(hWnd, 0x00FF, wParam, lParam);
                        }
                        return (IntPtr.Zero);
                }
                // Any other wParam is handled as raw input from a registered device.
                ArrayList[] SensorData = Functions.GetRawData(lParam);
                uint pcbSize2 = 0;
                // The first call, with a null buffer, only returns the name size in pcbSize2. The
                // second call fills a buffer allocated to that size.
                RawHIDInput.GetRawInputDeviceInfo((IntPtr)SensorData[0][2], RawHIDInput.RIDI_DEVICENAME, IntPtr.Zero, ref pcbSize2);
                // AllocHGlobal receives the size that the first call reported.
                IntPtr deviceName1 = Marshal.AllocHGlobal((int)pcbSize2);
                RawHIDInput.GetRawInputDeviceInfo((IntPtr)SensorData[0][2], RawHIDInput.RIDI_DEVICENAME, deviceName1, ref pcbSize2);
                string deviceName2 = Marshal.PtrToStringAnsi(deviceName1);
                // The unmanaged buffer is freed as soon as its text has been copied into a managed
                // string.
                Marshal.FreeHGlobal(deviceName1);
                deviceName2.ToUpper();
                // Only input whose first list holds 1 at element [1] goes on to key recording.
                // Everything else ends at the return at the bottom.
                if (Convert.ToInt32(SensorData[0][1]) == 1)
                {
                    // Keys are recorded only while Keyboard is checked; otherwise the input is
                    // ignored.
                    if ((bool)KRB.IsChecked)
                    {
                        // initKeyDatax runs before every RecordMacro call, and each result
                        // replaces KeyData, so KeyData only ever holds the latest captured key.
                        MainPage.Macro.initKeyDatax();
                        KeyData = MainPage.Macro.RecordMacro(hwnd, Msg, wParam, lParam);
                        // Only a result whose Action equals Language.S75 is stored. Any other
                        // action leaves AL1 and the record untouched.
                        if (KeyData.Action == MainPage.Language.S75)
                        {
                            AL1.Text = KeyData.Button;
                            // A modifier key pressed alone is stored as its bit in byte 1, with
                            // key byte 0: L-Ctrl 0x01, L-Shift 0x02, L-Alt 0x04, L-Win 0x08,
                            // R-Ctrl 0x10, R-Shift 0x20, R-Alt 0x40, R-Win 0x80. switchProfile
                            // reads these bits back.
                            if (KeyData.Button == "L-Ctrl")
                            {
                                BProfileData[27 + (5 * ButtonNum)] = 0x02;
                                BProfileData[28 + (5 * ButtonNum)] = 0x01;
                                BProfileData[29 + (5 * ButtonNum)] = 0x00;
                                BProfileData[30 + (5 * ButtonNum)] = 0x00;
                                BProfileData[31 + (5 * ButtonNum)] = 0x00;
                            }
                            else if (KeyData.Button == "L-Shift")
                            {
                                BProfileData[27 + (5 * ButtonNum)] = 0x02;
                                BProfileData[28 + (5 * ButtonNum)] = 0x02;
                                BProfileData[29 + (5 * ButtonNum)] = 0x00;
                                BProfileData[30 + (5 * ButtonNum)] = 0x00;
                                BProfileData[31 + (5 * ButtonNum)] = 0x00;
                            }
                            else if (KeyData.Button == "L-Alt")
                            {
                                BProfileData[27 + (5 * ButtonNum)] = 0x02;
                                BProfileData[28 + (5 * ButtonNum)] = 0x04;
                                BProfileData[29 + (5 * ButtonNum)] = 0x00;
                                BProfileData[30 + (5 * ButtonNum)] = 0x00;
                                BProfileData[31 + (5 * ButtonNum)] = 0x00;
                            }
                            else if (KeyData.Button == "L-Win")
                            {
                                BProfileData[27 + (5 * ButtonNum)] = 0x02;
                                BProfileData[28 + (5 * ButtonNum)] = 0x08;
                                BProfileData[29 + (5 * ButtonNum)] = 0x00;
                                BProfileData[30 + (5 * ButtonNum)] = 0x00;
                                BProfileData[31 + (5 * ButtonNum)] = 0x00;
                            }
                            else if (KeyData.Button == "R-Ctrl")
                            {
                                BProfileData[27 + (5 * ButtonNum)] = 0x02;
                                BProfileData[28 + (5 * ButtonNum)] = 0x10;
                                BProfileData[29 + (5 * ButtonNum)] = 0x00;
                                BProfileData[30 + (5 * ButtonNum)] = 0x00;
                                BProfileData[31 + (5 * ButtonNum)] = 0x00;
                            }
                            else if (KeyData.Button == "R-Shift")
                            {
                                BProfileData[27 + (5 * ButtonNum)] = 0x02;
                                BProfileData[28 + (5 * ButtonNum)] = 0x20;
                                BProfileData[29 + (5 * ButtonNum)] = 0x00;
                                BProfileData[30 + (5 * ButtonNum)] = 0x00;
                                BProfileData[31 + (5 * ButtonNum)] = 0x00;
                            }
                            else if (KeyData.Button == "R-Alt")
                            {
                                BProfileData[27 + (5 * ButtonNum)] = 0x02;
                                BProfileData[28 + (5 * ButtonNum)] = 0x40;
                                BProfileData[29 + (5 * ButtonNum)] = 0x00;
                                BProfileData[30 + (5 * ButtonNum)] = 0x00;
                                BProfileData[31 + (5 * ButtonNum)] = 0x00;
                            }
                            else if (KeyData.Button == "R-Win")
                            {
                                BProfileData[27 + (5 * ButtonNum)] = 0x02;
                                BProfileData[28 + (5 * ButtonNum)] = 0x80;
                                BProfileData[29 + (5 * ButtonNum)] = 0x00;
                                BProfileData[30 + (5 * ButtonNum)] = 0x00;
                                BProfileData[31 + (5 * ButtonNum)] = 0x00;
                            }
                            else
                            {
                                // Any other key goes in byte 2 with no modifier. Bytes 3 and 4 are
                                // always cleared.
                                BProfileData[27 + (5 * ButtonNum)] = 0x02;
                                BProfileData[28 + (5 * ButtonNum)] = 0x00;
                                // GetKeyScanCode turns the key name and action into the key byte.
                                // switchProfile later shows the same byte again by passing it to
                                // GetKeyData when byte 1 is 0.
                                BProfileData[29 + (5 * ButtonNum)] = MainPage.Macro.GetKeyScanCode(KeyData.Button, KeyData.Action);
                                BProfileData[30 + (5 * ButtonNum)] = 0x00;
                                BProfileData[31 + (5 * ButtonNum)] = 0x00;
                            }
                            // A recorded key enables Apply and OK directly, because no combo box
                            // change takes place that would do it.
                            ApplyB.IsEnabled = true;
                            OKB.IsEnabled = true;
                        }
                    }
                }
            }
            return (IntPtr.Zero);
        }
        //--------------------------------------------------
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing this window also closes the level dialog and the repeat count dialog if
            // either was ever opened. The references stay set after those windows close. A
            // SystemException from Close is swallowed, so the second window is still tried and
            // this window finishes closing.
            try
            {
                if (LevelSet != null)
                {
                    LevelSet.Close();
                }
            }
            catch (SystemException) { }
            try
            {
                if (MacroWindow != null)
                {
                    MacroWindow.Close();
                }
            }
            catch (SystemException) { }
        }
        private void Window_Activated(object sender, EventArgs e)
        {
            // Whenever this window is activated, activation is passed on to the child windows if
            // they were ever created. Any SystemException from Activate is ignored.
            try
            {
                if (LevelSet != null)
                {
                    LevelSet.Activate();
                }
            }
            catch (SystemException) { }
            try
            {
                if (MacroWindow != null)
                {
                    MacroWindow.Activate();
                }
            }
            catch (SystemException) { }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The hook needs the window handle, which exists only once the window has loaded, so
            // this cannot run in the constructor.
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            // AddHook puts WndProc ahead of WPF's own message handling for this window. This is
            // how raw input and the two command messages reach it.
            source.AddHook(new HwndSourceHook(WndProc));
            // Loading the record in the constructor already fired change handlers that enabled
            // Apply and OK. They are turned off below, so they only light up after a user change.
            Functions.RegRawInput2(new WindowInteropHelper(this).Handle);
            //--------------------------------------------------
            ApplyB.IsEnabled = false;
            OKB.IsEnabled = false;
        }
        //--------------------------------------------------
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Dragging is limited to the top strip, 545 by 33 pixels. DragMove throws
                // InvalidOperationException if the left button is no longer down.
                if (WindowMouseXY.X < 545 && WindowMouseXY.Y < 33)
                {
                    DragMove();
                }
            }
            catch (System.InvalidOperationException) { }
        }
        private void Window_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // GetPosition(this) measures from the window's top-left corner, which is what the drag
            // test compares with 545 and 33.
            WindowMouseXY = e.GetPosition(this);
        }
        private void ApplyB_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover shows the ON image. The cast requires the sender to be a Label, and any label
            // wired to these handlers gets the same pair of images.
            LabelSet.BackGround((System.Windows.Controls.Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", System.UriKind.Absolute), Color1);
        }
        private void ApplyB_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving restores the OFF image.
            LabelSet.BackGround((System.Windows.Controls.Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", System.UriKind.Absolute), Color1);
        }
        private void ApplyB_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press handled stops it from bubbling up to the window and starting
            // DragMove.
            e.Handled = true;
        }
        //--------------------------------------------------
        private void CancelB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // This reverts the device to the EEPROM cache, sending only the bytes that differ.
            // Apply never updates that cache, so this also undoes anything Apply already sent.
            for (int count = 4; BProfileData.Length > count; count++)
            {
                // A byte is sent when either the working copy or the last applied value differs
                // from the cache. Example: Apply sent 0x05 where the cache holds 0x03, and the
                // user then set the control back to 0x03. The working copy already equals the
                // cache, but the snapshot does not, so 0x03 goes out again.
                if (BProfileData[count] != EEPROM.EEPROMAddress.ProfileData[count] || BProfileRawData[count] != EEPROM.EEPROMAddress.ProfileData[count])
                {
                    BProfileData[count] = EEPROM.EEPROMAddress.ProfileData[count];
                    // The address rule is the same as in Apply and OK: index minus 4. The loop
                    // starts at 4, so bytes 0..3 are never sent.
                    byte[] Values = { 0x00, 0xC4, 0x0F, 0x00, (byte)(count - 4), BProfileData[count] };
                    // Each restored byte goes out in its own SetFeature call, in ascending index
                    // order.
                    Functions.SetFeature(Values, Define.MouseDevice, 9);
                }
            }
            // Each CreateSubKey makes sure one more level of the path exists, and the chain then
            // reopens the path from the root with write access. Without those steps, OpenSubKey
            // would return null for a missing level and SetValue would throw
            // NullReferenceException.
            RegistryKey RK = Registry.CurrentUser;
            RK = RK.OpenSubKey("Software", true);
            RK = RK.CreateSubKey("PelbeRex");
            RK = Registry.CurrentUser;
            RK = RK.OpenSubKey("Software", true);
            RK = RK.OpenSubKey("PelbeRex", true);
            RK = RK.CreateSubKey("GAMING MOUSE");
            RK = Registry.CurrentUser;
            RK = RK.OpenSubKey("Software", true);
            RK = RK.OpenSubKey("PelbeRex", true);
            RK = RK.OpenSubKey("GAMING MOUSE", true);
            RK = RK.CreateSubKey(Define.ModelName);
            RK = Registry.CurrentUser;
            RK = RK.OpenSubKey("Software", true);
            RK = RK.OpenSubKey("PelbeRex", true);
            RK = RK.OpenSubKey("GAMING MOUSE", true);
            RK = RK.OpenSubKey(Define.ModelName, true);
            // This writes back the launch path and name read when the record was loaded. The
            // Launch picker stores its choice in the registry at once, not on OK.
            RK.SetValue("Profile" + Define.NowProfile + "Button" + ButtonNum + "App", LaunchApp[0]);
            // Restoring both values undoes any program picked with the Launch button during this
            // dialog, because that choice was written when it was made.
            RK.SetValue("Profile" + Define.NowProfile + "Button" + ButtonNum + "AppName", LaunchApp[1]);
            // This sends the low hex digit of byte 7. For example, 0x3A formats as "3A", and its
            // second character "A" parses to 10. Apply ends with the same command.
            Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x01, Convert.ToByte(string.Format("{0:X2}", BProfileData[7]).Substring(1, 1), 16) }, Define.MouseDevice, 9);
            // Setting DialogResult closes the window, and ShowDialog returns false to the caller.
            this.DialogResult = false;
        }
        //--------------------------------------------------
        private void OKB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            byte[] Values;
            byte checksum;
            // In Macro mode the chosen macro is uploaded before the record bytes. Nothing happens
            // at all while the macro or the repeat mode is unset.
            if (Function.SelectedIndex == 1)
            {
                // Leaving early keeps the dialog open and sends nothing, neither the macro nor the
                // record bytes.
                if (MAssign.SelectedIndex == -1)
                {
                    return;
                }
                if (MRepeat.SelectedIndex == -1)
                {
                    return;
                }
                // This keeps the in-memory macro cache for profiles 0..4 and buttons 0..7 in step
                // with the device. Other values skip the cache, but the report is still sent.
                switch (Define.NowProfile)
                {
                    // Each branch copies MacroData.Length bytes. The target cache array therefore
                    // has to be at least as long as the macro file, or the copy throws
                    // IndexOutOfRangeException partway through.
                    case 0x00:
                        switch (ButtonNum)
                        {
                            case 0x00:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro1[count] = MacroData[count];
                                }
                                break;
                            case 0x01:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro2[count] = MacroData[count];
                                }
                                break;
                            case 0x02:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro3[count] = MacroData[count];
                                }
                                break;
                            case 0x03:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro4[count] = MacroData[count];
                                }
                                break;
                            case 0x04:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro5[count] = MacroData[count];
                                }
                                break;
                            case 0x05:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro6[count] = MacroData[count];
                                }
                                break;
                            case 0x06:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro7[count] = MacroData[count];
                                }
                                break;
                            case 0x07:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro8[count] = MacroData[count];
                                }
                                break;
                        }
                        break;
                    case 0x01:
                        switch (ButtonNum)
                        {
                            case 0x00:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro1[count] = MacroData[count];
                                }
                                break;
                            case 0x01:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro2[count] = MacroData[count];
                                }
                                break;
                            case 0x02:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro3[count] = MacroData[count];
                                }
                                break;
                            case 0x03:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro4[count] = MacroData[count];
                                }
                                break;
                            case 0x04:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro5[count] = MacroData[count];
                                }
                                break;
                            case 0x05:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro6[count] = MacroData[count];
                                }
                                break;
                            case 0x06:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro7[count] = MacroData[count];
                                }
                                break;
                            case 0x07:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro8[count] = MacroData[count];
                                }
                                break;
                        }
                        break;
                    case 0x02:
                        switch (ButtonNum)
                        {
                            case 0x00:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro1[count] = MacroData[count];
                                }
                                break;
                            case 0x01:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro2[count] = MacroData[count];
                                }
                                break;
                            case 0x02:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro3[count] = MacroData[count];
                                }
                                break;
                            case 0x03:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro4[count] = MacroData[count];
                                }
                                break;
                            case 0x04:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro5[count] = MacroData[count];
                                }
                                break;
                            case 0x05:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro6[count] = MacroData[count];
                                }
                                break;
                            case 0x06:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro7[count] = MacroData[count];
                                }
                                break;
                            case 0x07:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro8[count] = MacroData[count];
                                }
                                break;
                        }
                        break;
                    case 0x03:
                        switch (ButtonNum)
                        {
                            case 0x00:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro1[count] = MacroData[count];
                                }
                                break;
                            case 0x01:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro2[count] = MacroData[count];
                                }
                                break;
                            case 0x02:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro3[count] = MacroData[count];
                                }
                                break;
                            case 0x03:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro4[count] = MacroData[count];
                                }
                                break;
                            case 0x04:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro5[count] = MacroData[count];
                                }
                                break;
                            case 0x05:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro6[count] = MacroData[count];
                                }
                                break;
                            case 0x06:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro7[count] = MacroData[count];
                                }
                                break;
                            case 0x07:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro8[count] = MacroData[count];
                                }
                                break;
                        }
                        break;
                    case 0x04:
                        switch (ButtonNum)
                        {
                            case 0x00:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro1[count] = MacroData[count];
                                }
                                break;
                            case 0x01:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro2[count] = MacroData[count];
                                }
                                break;
                            case 0x02:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro3[count] = MacroData[count];
                                }
                                break;
                            case 0x03:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro4[count] = MacroData[count];
                                }
                                break;
                            case 0x04:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro5[count] = MacroData[count];
                                }
                                break;
                            case 0x05:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro6[count] = MacroData[count];
                                }
                                break;
                            case 0x06:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro7[count] = MacroData[count];
                                }
                                break;
                            case 0x07:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro8[count] = MacroData[count];
                                }
                                break;
                        }
                        break;
                }
                // The report holds [0] 0x04, [1] 0x1A, [2] the profile, [3] the checksum and
                // [4..243] the 240 macro bytes. MacroData must hold at least 240 bytes or the copy
                // below throws.
                Values = new byte[244];
                Values[0] = 0x04; //report length
                Values[1] = 0x1A;//report id
                Values[2] = Define.NowProfile;//profile
                checksum = 0x00;
                //--------------------------------------------------
                for (int count = 4; count < 244; count++)
                {
                    // MacroData[0] and [1] normally hold the repeat type and value set by
                    // MRepeat_SelectionChanged, so they travel as Values[4] and Values[5] and are
                    // part of the checksum.
                    Values[count] = MacroData[count - 4];
                }
                for (int count = 4; count < 244; count++)
                {
                    // The checksum covers only the 240 macro bytes at indices 4..243. The byte
                    // cast sums them modulo 256, and the header bytes 0..3 are left out.
                    checksum = (byte)(checksum + Values[count]);
                }
                // The guard keeps the negation in byte range. With a zero sum, 255 - 0 + 1 is 256,
                // which Convert.ToByte rejects, and a zero sum already needs a zero checksum.
                if (System.Convert.ToInt16(checksum) != 0)
                {
                    // This is the two's complement of the sum, so the sum plus the checksum is 0
                    // modulo 256. Example: bytes summing to 0x37 give 255 - 0x37 + 1 = 0xC9, and
                    // 0x37 + 0xC9 = 0x100.
                    checksum = System.Convert.ToByte(255 - checksum + 0x01);
                }
                Values[3] = System.Convert.ToByte(checksum); //check sum
                // This selects the macro slot before the data report, and the 300 ms pause follows
                // it. The slot is ButtonNum + 8 * profile, so profile 2, button 3 gives slot 19.
                Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0B, (byte)(ButtonNum + (Define.NowProfile * 0x08)), 0x01 }, Define.MouseDevice, 9);
                Functions.DelayTime(300);
                Functions.HIDSetFeature(Values, Define.HIDDevice, Define.MouseDevice, (Int16)0x0805, 4, 1, (uint)0x0805, 500);
            }
            // Unlike Apply, OK writes each changed byte into the EEPROM cache and into the
            // per-profile copy, so a later Cancel or reload keeps it.
            for (int count = 0; BProfileData.Length > count; count++)
            {
                // A byte is sent and committed when it differs from the cache or from the
                // snapshot. Example: a byte that is 0x02 in the cache and was applied as 0x04
                // matches the snapshot but not the cache, so OK commits it. A byte set back to its
                // cache value after Apply is sent again so that the device matches the cache.
                if (BProfileData[count] != EEPROM.EEPROMAddress.ProfileData[count] || BProfileRawData[count] != BProfileData[count])
                {
                    // Writing the cache here lets a later Cancel, reload or level dialog treat
                    // this byte as already committed.
                    EEPROM.EEPROMAddress.ProfileData[count] = BProfileData[count];
                    // The per-profile copy is chosen by Define.NowProfile from 0 to 4. Any other
                    // profile number updates only the shared cache.
                    switch (Define.NowProfile)
                    {
                        case 0x00:
                            EEPROM.EEPROMAddress.Profile1Data[count] = BProfileData[count];
                            break;
                        case 0x01:
                            EEPROM.EEPROMAddress.Profile2Data[count] = BProfileData[count];
                            break;
                        case 0x02:
                            EEPROM.EEPROMAddress.Profile3Data[count] = BProfileData[count];
                            break;
                        case 0x03:
                            EEPROM.EEPROMAddress.Profile4Data[count] = BProfileData[count];
                            break;
                        case 0x04:
                            EEPROM.EEPROMAddress.Profile5Data[count] = BProfileData[count];
                            break;
                    }
                    // The device address is the array index minus 4. Index 4 goes to address 0,
                    // and a button record starting at index 37 goes to address 33.
                    byte[] Values2 = { 0x00, 0xC4, 0x0F, 0x00, (byte)(count - 4), BProfileData[count] };
                    // One SetFeature call is made per changed byte, in ascending index order.
                    Functions.SetFeature(Values2, Define.MouseDevice, 9);
                }
            }
            // Setting DialogResult closes the window, and ShowDialog returns true to the caller.
            this.DialogResult = true;
        }
        //--------------------------------------------------
        private void ApplyB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Apply uses the same guards as OK. Without a macro and a repeat mode, it returns
            // before anything is sent, including the record bytes below.
            if (Function.SelectedIndex == 1)
            {
                if (MAssign.SelectedIndex == -1)
                {
                    return;
                }
                if (MRepeat.SelectedIndex == -1)
                {
                    return;
                }
                byte[] Values;
                byte checksum;
                // The macro cache copy and upload are the same as in OK. Cancel restores only
                // record bytes, so a macro sent by Apply stays on the device and in the cache
                // after Cancel.
                switch (Define.NowProfile)
                {
                    case 0x00:
                        switch (ButtonNum)
                        {
                            case 0x00:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro1[count] = MacroData[count];
                                }
                                break;
                            case 0x01:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro2[count] = MacroData[count];
                                }
                                break;
                            case 0x02:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro3[count] = MacroData[count];
                                }
                                break;
                            case 0x03:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro4[count] = MacroData[count];
                                }
                                break;
                            case 0x04:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro5[count] = MacroData[count];
                                }
                                break;
                            case 0x05:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro6[count] = MacroData[count];
                                }
                                break;
                            case 0x06:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro7[count] = MacroData[count];
                                }
                                break;
                            case 0x07:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro8[count] = MacroData[count];
                                }
                                break;
                        }
                        break;
                    case 0x01:
                        switch (ButtonNum)
                        {
                            case 0x00:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro1[count] = MacroData[count];
                                }
                                break;
                            case 0x01:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro2[count] = MacroData[count];
                                }
                                break;
                            case 0x02:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro3[count] = MacroData[count];
                                }
                                break;
                            case 0x03:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro4[count] = MacroData[count];
                                }
                                break;
                            case 0x04:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro5[count] = MacroData[count];
                                }
                                break;
                            case 0x05:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro6[count] = MacroData[count];
                                }
                                break;
                            case 0x06:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro7[count] = MacroData[count];
                                }
                                break;
                            case 0x07:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro8[count] = MacroData[count];
                                }
                                break;
                        }
                        break;
                    case 0x02:
                        switch (ButtonNum)
                        {
                            case 0x00:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro1[count] = MacroData[count];
                                }
                                break;
                            case 0x01:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro2[count] = MacroData[count];
                                }
                                break;
                            case 0x02:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro3[count] = MacroData[count];
                                }
                                break;
                            case 0x03:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro4[count] = MacroData[count];
                                }
                                break;
                            case 0x04:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro5[count] = MacroData[count];
                                }
                                break;
                            case 0x05:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro6[count] = MacroData[count];
                                }
                                break;
                            case 0x06:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro7[count] = MacroData[count];
                                }
                                break;
                            case 0x07:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro8[count] = MacroData[count];
                                }
                                break;
                        }
                        break;
                    case 0x03:
                        switch (ButtonNum)
                        {
                            case 0x00:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro1[count] = MacroData[count];
                                }
                                break;
                            case 0x01:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro2[count] = MacroData[count];
                                }
                                break;
                            case 0x02:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro3[count] = MacroData[count];
                                }
                                break;
                            case 0x03:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro4[count] = MacroData[count];
                                }
                                break;
                            case 0x04:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro5[count] = MacroData[count];
                                }
                                break;
                            case 0x05:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro6[count] = MacroData[count];
                                }
                                break;
                            case 0x06:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro7[count] = MacroData[count];
                                }
                                break;
                            case 0x07:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro8[count] = MacroData[count];
                                }
                                break;
                        }
                        break;
                    case 0x04:
                        switch (ButtonNum)
                        {
                            case 0x00:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro1[count] = MacroData[count];
                                }
                                break;
                            case 0x01:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro2[count] = MacroData[count];
                                }
                                break;
                            case 0x02:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro3[count] = MacroData[count];
                                }
                                break;
                            case 0x03:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro4[count] = MacroData[count];
                                }
                                break;
                            case 0x04:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro5[count] = MacroData[count];
                                }
                                break;
                            case 0x05:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro6[count] = MacroData[count];
                                }
                                break;
                            case 0x06:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro7[count] = MacroData[count];
                                }
                                break;
                            case 0x07:
                                for (int count = 0; MacroData.Length > count; count++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro8[count] = MacroData[count];
                                }
                                break;
                        }
                        break;
                }
                // The report layout and checksum are the same as in OKB_MouseLeftButtonUp.
                Values = new byte[244];
                Values[0] = 0x04; //report length
                Values[1] = 0x1A;//report id
                Values[2] = Define.NowProfile;//profile
                checksum = 0x00;
                //--------------------------------------------------
                for (int count = 4; count < 244; count++)
                {
                    Values[count] = MacroData[count - 4];
                }
                for (int count = 4; count < 244; count++)
                {
                    checksum = (byte)(checksum + Values[count]);
                }
                if (System.Convert.ToInt16(checksum) != 0)
                {
                    checksum = System.Convert.ToByte(255 - checksum + 0x01);
                }
                Values[3] = System.Convert.ToByte(checksum); //check sum
                // The slot is ButtonNum + 8 * profile, as in OKB_MouseLeftButtonUp.
                Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0B, (byte)(ButtonNum + (Define.NowProfile * 0x08)), 0x01 }, Define.MouseDevice, 9);
                Functions.DelayTime(300);
                Functions.HIDSetFeature(Values, Define.HIDDevice, Define.MouseDevice, (Int16)0x0805, 4, 1, (uint)0x0805, 500);
            }
            // This sends only the bytes changed since the last Apply or load, and moves them into
            // the snapshot so a repeated Apply does not resend them.
            for (int count = 4; BProfileData.Length > count; count++)
            {
                if (BProfileData[count] != BProfileRawData[count])
                {
                    // Example: a byte changed from 0x03 to 0x05 is sent once. A second Apply finds
                    // both the snapshot and the working copy at 0x05 and sends nothing for it.
                    BProfileRawData[count] = BProfileData[count];
                    byte[] Values2 = { 0x00, 0xC4, 0x0F, 0x00, (byte)(count - 4), BProfileData[count] };
                    Functions.SetFeature(Values2, Define.MouseDevice, 9);
                }
            }
            Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x01, Convert.ToByte(string.Format("{0:X2}", BProfileData[7]).Substring(1, 1), 16) }, Define.MouseDevice, 9);
            // Only Apply is turned off here; OK is left enabled.
            ApplyB.IsEnabled = false;
        }
        //--------------------------------------------------
        private void LinkB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The background image is the only record of the link state. LinkOFF means one shared
            // X/Y slider, and LinkON means separate X and Y sliders.
            string background = ((ImageBrush)((System.Windows.Controls.Label)sender).Background).ImageSource.ToString();
            if (background.Contains("LinkOFF.png"))
            {
                // Only LinkB2 switches the sliders; LinkB just toggles its image.
                if (((System.Windows.Controls.Label)sender).Name == "LinkB2")
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    // Both split sliders start at the shared value, so bytes 1 and 2 stay equal
                    // until one of them moves.
                    SenSliderX.Value = SenSlider.Value;
                    // Each assignment raises SenSlider_ValueChanged when the value actually
                    // changes. That handler writes the level into byte 1 and byte 2 separately.
                    SenSliderY.Value = SenSlider.Value;
                }
                // The new image is the state that the next click reads, so it must be set on every
                // path through this branch.
                LabelSet.BackGround((System.Windows.Controls.Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/LinkON.png", System.UriKind.Absolute), Color1);
            }
            else if (background.Contains("LinkON.png"))
            {
                if (((System.Windows.Controls.Label)sender).Name == "LinkB2")
                {
                    SenSliderGrid.Visibility = Visibility.Hidden;
                    SenSlider.Visibility = Visibility.Visible;
                    XY.Visibility = Visibility.Visible;
                    //--------------------
                    if (SenSlider.Value == SenSlider.Minimum)
                    {
                        // Moving SenSlider away first guarantees a ValueChanged when it returns to
                        // X's value, so both axis bytes are rewritten from X and Y's value is
                        // dropped. Example: with SenSlider and X both at 1, setting 1 raises
                        // nothing, but 1 to 5 to 1 raises it twice.
                        SenSlider.Value = 5;
                        SenSlider.Value = SenSliderX.Value;
                    }
                    else
                    {
                        SenSlider.Value = 1;
                        SenSlider.Value = SenSliderX.Value;
                    }
                }
                LabelSet.BackGround((System.Windows.Controls.Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/LinkOFF.png", System.UriKind.Absolute), Color1);
            }
            // Both buttons are enabled even when only the LinkB image changed and no byte moved.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }
        /// <summary>
        /// Shared by SenSlider, SenSliderX and SenSliderY, which are told apart by Name. Each
        /// slider step goes through Functions.A95PathDPIValue to become the stored byte. The
        /// Temporary branch of SingleKeyFunction_SelectionChanged uses Functions.A95PathSliderValue
        /// to go the other way.
        /// </summary>
        private void SenSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // ValueChanged already fires inside InitializeComponent, when Minimum="1" coerces the
            // value, before these labels exist and before BProfileData is filled. The check skips
            // that pass. Each value is rounded to a whole step.
            if (X != null && Y != null && XY != null)
            {
                ((Slider)sender).Value = Convert.ToInt32(((Slider)sender).Value);
                if (((Slider)sender).Name == "SenSliderX")
                {
                    // The label follows the thumb at 5.8 pixels per step from 11. For example,
                    // value 11 puts it at 11 + 10 * 5.8 = 69.
                    X.Margin = new Thickness(11 + (((Slider)sender).Value - 1) * 5.8, 4, 0, 0);
                    // The label text comes from Functions.PathDPIValue and the record byte from
                    // A95PathDPIValue. The shown value and the stored byte are therefore derived
                    // separately from the same slider step.
                    X.Content = Functions.PathDPIValue(((Slider)sender).Value);
                    // Split sliders write only their own axis: X goes to byte 1 of the record and
                    // Y to byte 2.
                    BProfileData[28 + (5 * ButtonNum)] = Functions.A95PathDPIValue(((Slider)sender).Value);
                }
                else if (((Slider)sender).Name == "SenSliderY")
                {
                    Y.Margin = new Thickness(11 + (((Slider)sender).Value - 1) * 5.8, 33, 0, 0);
                    Y.Content = Functions.PathDPIValue(((Slider)sender).Value);
                    BProfileData[29 + (5 * ButtonNum)] = Functions.A95PathDPIValue(((Slider)sender).Value);
                }
                else if (((Slider)sender).Name == "SenSlider")
                {
                    XY.Margin = new Thickness(109 + (((Slider)sender).Value - 1) * 5.8, 178, 0, 0);
                    XY.Content = Functions.PathDPIValue(((Slider)sender).Value);
                    // The shared slider writes the same level to both axis bytes.
                    BProfileData[28 + (5 * ButtonNum)] = Functions.A95PathDPIValue(((Slider)sender).Value);
                    BProfileData[29 + (5 * ButtonNum)] = Functions.A95PathDPIValue(((Slider)sender).Value);
                }
            }
            // These lines run on every pass, including the one inside InitializeComponent.
            // Window_Loaded turns both buttons off again once loading is over.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }
        /// <summary>
        /// Function indices follow the XAML order, not the item names: 0 Default, 1 Macro, 2 Single
        /// Key, 3 Sensitivity, 4 Launch, 5 Profile Switch, 6 Profile Cycle, 7 Disable.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // While switchProfile clears Function to -1 this handler still runs. Since -1 matches
            // no case, clearing writes nothing.
            int selectionItem = ((System.Windows.Controls.ComboBox)sender).SelectedIndex;
            switch (selectionItem)
            {
                case 0:
                    // Default restores each button's own action. Buttons 0..4 get mouse bits
                    // 0x01..0x10, button 5 gets type 0x0B, and buttons 6 and 7 get the Scroll Up
                    // and Scroll Down records. Any other number leaves the record as it is.
                    switch (ButtonNum)
                    {
                        // The record holds no Default marker. switchProfile later opens these
                        // bytes under the action they encode: buttons 0 to 4 as Single Key mouse
                        // entries, button 5 under Sensitivity as type 0x0B, and buttons 6 and 7 as
                        // Scroll Up and Scroll Down.
                        case 0x00:
                            BProfileData[27 + (5 * ButtonNum)] = 0x01;
                            BProfileData[28 + (5 * ButtonNum)] = 0x01;
                            BProfileData[29 + (5 * ButtonNum)] = 0x00;
                            BProfileData[30 + (5 * ButtonNum)] = 0x00;
                            BProfileData[31 + (5 * ButtonNum)] = 0x00;
                            break;
                        case 0x01:
                            BProfileData[27 + (5 * ButtonNum)] = 0x01;
                            BProfileData[28 + (5 * ButtonNum)] = 0x02;
                            BProfileData[29 + (5 * ButtonNum)] = 0x00;
                            BProfileData[30 + (5 * ButtonNum)] = 0x00;
                            BProfileData[31 + (5 * ButtonNum)] = 0x00;
                            break;
                        case 0x02:
                            BProfileData[27 + (5 * ButtonNum)] = 0x01;
                            BProfileData[28 + (5 * ButtonNum)] = 0x04;
                            BProfileData[29 + (5 * ButtonNum)] = 0x00;
                            BProfileData[30 + (5 * ButtonNum)] = 0x00;
                            BProfileData[31 + (5 * ButtonNum)] = 0x00;
                            break;
                        case 0x03:
                            BProfileData[27 + (5 * ButtonNum)] = 0x01;
                            BProfileData[28 + (5 * ButtonNum)] = 0x08;
                            BProfileData[29 + (5 * ButtonNum)] = 0x00;
                            BProfileData[30 + (5 * ButtonNum)] = 0x00;
                            BProfileData[31 + (5 * ButtonNum)] = 0x00;
                            break;
                        case 0x04:
                            BProfileData[27 + (5 * ButtonNum)] = 0x01;
                            BProfileData[28 + (5 * ButtonNum)] = 0x10;
                            BProfileData[29 + (5 * ButtonNum)] = 0x00;
                            BProfileData[30 + (5 * ButtonNum)] = 0x00;
                            BProfileData[31 + (5 * ButtonNum)] = 0x00;
                            break;
                        case 0x05:
                            BProfileData[27 + (5 * ButtonNum)] = 0x0B;
                            BProfileData[28 + (5 * ButtonNum)] = 0x00;
                            BProfileData[29 + (5 * ButtonNum)] = 0x00;
                            BProfileData[30 + (5 * ButtonNum)] = 0x00;
                            BProfileData[31 + (5 * ButtonNum)] = 0x00;
                            break;
                        case 0x06:
                            BProfileData[27 + (5 * ButtonNum)] = 0x00;
                            BProfileData[28 + (5 * ButtonNum)] = 0x00;
                            BProfileData[29 + (5 * ButtonNum)] = 0x00;
                            BProfileData[30 + (5 * ButtonNum)] = 0x00;
                            BProfileData[31 + (5 * ButtonNum)] = 0x00;
                            break;
                        case 0x07:
                            BProfileData[27 + (5 * ButtonNum)] = 0x00;
                            BProfileData[28 + (5 * ButtonNum)] = 0x01;
                            BProfileData[29 + (5 * ButtonNum)] = 0x00;
                            BProfileData[30 + (5 * ButtonNum)] = 0x00;
                            BProfileData[31 + (5 * ButtonNum)] = 0x00;
                            break;
                    }
                    // Default shows no detail panel, because the record needs no further choice.
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 1:
                    // ListMacro clears MAssign, which drops any earlier macro choice. A macro must
                    // be chosen again after switching away from Macro and back.
                    ListMacro();
                    // Type 0x06 marks a macro button. The macro itself goes out in the separate
                    // macro report, so the parameters are zeroed.
                    BProfileData[27 + (5 * ButtonNum)] = 0x06;
                    BProfileData[28 + (5 * ButtonNum)] = 0x00;
                    BProfileData[29 + (5 * ButtonNum)] = 0x00;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Visible;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 2:
                    // Single Key writes nothing yet. The record changes only when an item is
                    // picked or a key is recorded. Mouse is checked if neither option is set.
                    if ((bool)!MRB.IsChecked)
                    {
                        if ((bool)!KRB.IsChecked)
                        { MRB.IsChecked = true; }
                    }
                    SingleKey.Visibility = Visibility.Visible;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    break;
                case 3:
                    //Selection Sensor
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    // This shows the saved sensitivity action, and any type not listed falls back
                    // to Level up. Setting SenFunction runs SingleKeyFunction_SelectionChanged,
                    // which writes the record.
                    switch (BProfileData[27 + (5 * ButtonNum)])
                    {
                        case 0x09:
                            SenFunction.SelectedIndex = 1;
                            break;
                        case 0x0A:
                            SenFunction.SelectedIndex = 2;
                            break;
                        case 0x0B:
                            SenFunction.SelectedIndex = 4;
                            break;
                        case 0x10:
                            SenFunction.SelectedIndex = 0;
                            break;
                        case 0x15:
                            SenFunction.SelectedIndex = 3;
                            break;
                        default:
                            SenFunction.SelectedIndex = 1;
                            break;
                    }
                    SenGrid.Visibility = Visibility.Visible;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 4:
                    // For Launch the device record keeps only type 0x0F. The program path is
                    // stored in the registry by Level_Copy_MouseLeftButtonUp.
                    BProfileData[27 + (5 * ButtonNum)] = 0x0F;
                    BProfileData[28 + (5 * ButtonNum)] = 0x00;
                    BProfileData[29 + (5 * ButtonNum)] = 0x00;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 5:
                    // Profile Switch is stored as type 0x0D with no parameters, which
                    // switchProfile maps back to index 5.
                    BProfileData[27 + (5 * ButtonNum)] = 0x0D;
                    BProfileData[28 + (5 * ButtonNum)] = 0x00;
                    BProfileData[29 + (5 * ButtonNum)] = 0x00;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 6:
                    // Profile Cycle is type 0x0E, which is mapped back to index 6 on load.
                    BProfileData[27 + (5 * ButtonNum)] = 0x0E;
                    BProfileData[28 + (5 * ButtonNum)] = 0x00;
                    BProfileData[29 + (5 * ButtonNum)] = 0x00;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 7:
                    // Disable writes 0xFF. switchProfile has no case for that type, so its default
                    // reopens it as index 7 and the value survives a reload.
                    BProfileData[27 + (5 * ButtonNum)] = 0xFF;
                    BProfileData[28 + (5 * ButtonNum)] = 0x00;
                    BProfileData[29 + (5 * ButtonNum)] = 0x00;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
            }
        }
        /// <summary>
        /// This handles Checked for both radio buttons. Only one of the two lists is usable at a
        /// time, and the recorded-key fields follow the Keyboard option.
        /// </summary>
        private void MRB_Checked(object sender, RoutedEventArgs e)
        {
            if ((bool)MRB.IsChecked)
            {
                SingleKeyFunction.IsEnabled = true;
                SingleKeyFunction2.IsEnabled = false;
                CL1.IsEnabled = false;
                AL1.IsEnabled = false;
                // In the Mouse branch, Apply and OK follow whether a mouse entry is selected.
                // Checking Mouse with nothing chosen leaves both off.
                if (SingleKeyFunction.SelectedIndex == -1)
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
            else if ((bool)KRB.IsChecked)
            {
                SingleKeyFunction2.IsEnabled = true;
                SingleKeyFunction.IsEnabled = false;
                CL1.IsEnabled = true;
                AL1.IsEnabled = true;
                if (AL1.Text.ToString() != "")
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
        //--------------------------------------------------
        private void SingleKeyFunction_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // This handler is shared by SingleKeyFunction, SingleKeyFunction2 and SenFunction. The
            // item text goes through Language.ReturnEnglish and is matched against English names,
            // so an item's Content and its branch must change together.
            if (((System.Windows.Controls.ComboBox)sender).SelectedIndex > -1)
            {
                // The shown text of the selected entry is turned back into its English name before
                // the comparisons, so every language selects the same bytes. An entry whose name
                // matches no branch writes nothing but still enables Apply and OK below.
                string board = MainPage.Language.ReturnEnglish(((System.Windows.Controls.ComboBoxItem)((System.Windows.Controls.ComboBox)sender).Items[((System.Windows.Controls.ComboBox)sender).SelectedIndex]).Content.ToString());
                // The plain mouse buttons are type 0x01 with a single bit in byte 1. switchProfile
                // reads the same bits back into the list.
                if (board == "Click")
                {
                    BProfileData[27 + (5 * ButtonNum)] = 0x01;
                    BProfileData[28 + (5 * ButtonNum)] = 0x01;
                    BProfileData[29 + (5 * ButtonNum)] = 0x00;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                }
                else if (board == "Right Button")
                {
                    BProfileData[27 + (5 * ButtonNum)] = 0x01;
                    BProfileData[28 + (5 * ButtonNum)] = 0x02;
                    BProfileData[29 + (5 * ButtonNum)] = 0x00;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                }
                else if (board == "Scroll Button")
                {
                    BProfileData[27 + (5 * ButtonNum)] = 0x01;
                    BProfileData[28 + (5 * ButtonNum)] = 0x04;
                    BProfileData[29 + (5 * ButtonNum)] = 0x00;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                }
                else if (board == "Double Click")
                {
                    // Double Click is type 0x04 with parameters 0x01, 0x02, 0x10, 0x10.
                    // switchProfile recognises it by the type alone.
                    BProfileData[27 + (5 * ButtonNum)] = 0x04;
                    BProfileData[28 + (5 * ButtonNum)] = 0x01;
                    BProfileData[29 + (5 * ButtonNum)] = 0x02;
                    BProfileData[30 + (5 * ButtonNum)] = 0x10;
                    BProfileData[31 + (5 * ButtonNum)] = 0x10;
                }
                else if (board == "Backward")
                {
                    BProfileData[27 + (5 * ButtonNum)] = 0x01;
                    BProfileData[28 + (5 * ButtonNum)] = 0x08;
                    BProfileData[29 + (5 * ButtonNum)] = 0x00;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                }
                else if (board == "Forward")
                {
                    BProfileData[27 + (5 * ButtonNum)] = 0x01;
                    BProfileData[28 + (5 * ButtonNum)] = 0x10;
                    BProfileData[29 + (5 * ButtonNum)] = 0x00;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                }
                else if (board == "Scroll Up")
                {
                    // Scroll Up and Scroll Down are type 0x00 with byte 1 set to 0 or 1. These are
                    // the same records that the Default action gives buttons 6 and 7.
                    BProfileData[27 + (5 * ButtonNum)] = 0x00;
                    BProfileData[28 + (5 * ButtonNum)] = 0x00;
                    BProfileData[29 + (5 * ButtonNum)] = 0x00;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                }
                else if (board == "Scroll Down")
                {
                    BProfileData[27 + (5 * ButtonNum)] = 0x00;
                    BProfileData[28 + (5 * ButtonNum)] = 0x01;
                    BProfileData[29 + (5 * ButtonNum)] = 0x00;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                }
                else if (board == "Volume Down")
                {
                    // Media keys are type 0x03 with the code in byte 1 and 0 in byte 2.
                    // switchProfile reads byte 2 first to know how to take byte 1.
                    BProfileData[27 + (5 * ButtonNum)] = 0x03;
                    BProfileData[28 + (5 * ButtonNum)] = 0xEA;
                    BProfileData[29 + (5 * ButtonNum)] = 0x00;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                }
                else if (board == "Volume Up")
                {
                    BProfileData[27 + (5 * ButtonNum)] = 0x03;
                    BProfileData[28 + (5 * ButtonNum)] = 0xE9;
                    BProfileData[29 + (5 * ButtonNum)] = 0x00;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                }
                else if (board == "Temporary")
                {
                    // Temporary stores the X level in byte 1 and the Y level in byte 2. Equal
                    // levels open the single linked slider; unequal levels open the split sliders.
                    if (BProfileData[28 + (5 * ButtonNum)] == BProfileData[29 + (5 * ButtonNum)])
                    {
                        // Equal levels show the single linked slider and hide the Level button.
                        Level.Visibility = Visibility.Hidden;
                        SenSlider.Visibility = Visibility.Visible;
                        ENXY.Visibility = Visibility.Visible;
                        LinkB2.Visibility = Visibility.Visible;
                        SenSliderGrid.Visibility = Visibility.Visible;
                        XY.Visibility = Visibility.Visible;
                        try
                        {
                            try
                            {
                                // If the slider is still at its minimum, a zero level is replaced
                                // by 1 in both bytes, which is the lowest slider value. Otherwise
                                // the slider moves to the stored level.
                                if (SenSlider.Value == 0x01)
                                {
                                    if (BProfileData[28 + (5 * ButtonNum)] != 0x00)
                                    {
                                        // Setting Value raises SenSlider_ValueChanged, which
                                        // writes the level back to both bytes.
                                        SenSlider.Value = Functions.A95PathSliderValue(BProfileData[28 + (5 * ButtonNum)]);
                                    }
                                    else
                                    {
                                        BProfileData[28 + (5 * ButtonNum)] = 0x01;
                                        BProfileData[29 + (5 * ButtonNum)] = 0x01;
                                    }
                                }
                                else
                                {
                                    // The slider is away from its minimum here, so it moves to the
                                    // stored level. If that level equals the current value, no
                                    // ValueChanged is raised and bytes 1 and 2 stay as loaded.
                                    SenSlider.Value = Functions.A95PathSliderValue(BProfileData[28 + (5 * ButtonNum)]);
                                }
                            }
                            catch (SystemException)
                            {
                                // A level that A95PathSliderValue cannot convert resets both axes
                                // to 1.
                                BProfileData[28 + (5 * ButtonNum)] = 0x01;
                                BProfileData[29 + (5 * ButtonNum)] = 0x01;
                            }
                        }
                        catch (SystemException)
                        {
                            BProfileData[28 + (5 * ButtonNum)] = 0x01;
                            BProfileData[29 + (5 * ButtonNum)] = 0x01;
                        }
                        // LinkOFF marks the linked state, which LinkB_MouseLeftButtonUp reads on
                        // the next click.
                        LabelSet.BackGround(LinkB2, new System.Uri("pack://application:,,,/Resources/VENTUSX/LinkOFF.png", System.UriKind.Absolute), Color1);
                    }
                    else
                    {
                        Level.Visibility = Visibility.Hidden;
                        SenSlider.Visibility = Visibility.Hidden;
                        ENXY.Visibility = Visibility.Visible;
                        LinkB2.Visibility = Visibility.Visible;
                        SenSliderGrid.Visibility = Visibility.Visible;
                        XY.Visibility = Visibility.Hidden;
                        try
                        {
                            // Each assignment raises SenSlider_ValueChanged when the value
                            // changes. That handler writes its own axis byte back from the
                            // converted level.
                            SenSliderX.Value = Functions.A95PathSliderValue(BProfileData[28 + (5 * ButtonNum)]);
                            SenSliderY.Value = Functions.A95PathSliderValue(BProfileData[29 + (5 * ButtonNum)]);
                        }
                        catch (SystemException)
                        {
                            BProfileData[28 + (5 * ButtonNum)] = 0x01;
                            BProfileData[29 + (5 * ButtonNum)] = 0x01;
                        }
                        LabelSet.BackGround(LinkB2, new System.Uri("pack://application:,,,/Resources/VENTUSX/LinkON.png", System.UriKind.Absolute), Color1);
                    }
                    // The type is set last, after any slider events have rewritten bytes 1 and 2.
                    // Those parameter bytes are kept.
                    BProfileData[27 + (5 * ButtonNum)] = 0x10;
                }
                else if (board == "Level up")
                {
                    // Level up and Level down show Level and hide every slider part, since these
                    // actions carry no level of their own.
                    Level.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    ENXY.Visibility = Visibility.Hidden;
                    LinkB2.Visibility = Visibility.Hidden;
                    SenSliderGrid.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    // The level and rotate actions carry no parameters, so bytes 1..4 are cleared.
                    // The Level button is shown for them.
                    BProfileData[27 + (5 * ButtonNum)] = 0x09;
                    BProfileData[28 + (5 * ButtonNum)] = 0x00;
                    BProfileData[29 + (5 * ButtonNum)] = 0x00;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                }
                else if (board == "Level down")
                {
                    Level.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    ENXY.Visibility = Visibility.Hidden;
                    LinkB2.Visibility = Visibility.Hidden;
                    SenSliderGrid.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    BProfileData[27 + (5 * ButtonNum)] = 0x0A;
                    BProfileData[28 + (5 * ButtonNum)] = 0x00;
                    BProfileData[29 + (5 * ButtonNum)] = 0x00;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                }
                else if (board == "On The Fly")
                {
                    Level.Visibility = Visibility.Hidden;
                    SenSlider.Visibility = Visibility.Hidden;
                    ENXY.Visibility = Visibility.Hidden;
                    LinkB2.Visibility = Visibility.Hidden;
                    SenSliderGrid.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    // On The Fly hides Level as well as the sliders, and it carries no parameters.
                    BProfileData[27 + (5 * ButtonNum)] = 0x15;
                    BProfileData[28 + (5 * ButtonNum)] = 0x00;
                    BProfileData[29 + (5 * ButtonNum)] = 0x00;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                }
                else if (board == "Rotate [+]")
                {
                    Level.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    ENXY.Visibility = Visibility.Hidden;
                    LinkB2.Visibility = Visibility.Hidden;
                    SenSliderGrid.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    // Rotate [+] writes type 0x0B, the same record that Default gives button 5.
                    // Both load back under Sensitivity at index 4.
                    BProfileData[27 + (5 * ButtonNum)] = 0x0B;
                    BProfileData[28 + (5 * ButtonNum)] = 0x00;
                    BProfileData[29 + (5 * ButtonNum)] = 0x00;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                }
                else if (board == "Rotate [-]")
                {
                    Level.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    ENXY.Visibility = Visibility.Hidden;
                    LinkB2.Visibility = Visibility.Hidden;
                    SenSliderGrid.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    BProfileData[27 + (5 * ButtonNum)] = 0x0C;
                    BProfileData[28 + (5 * ButtonNum)] = 0x00;
                    BProfileData[29 + (5 * ButtonNum)] = 0x00;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                }
                else if (board == "Web Browser")
                {
                    // Web Browser and Media Player put a selector in byte 2 (2 and 1), while the
                    // other media items use 0. switchProfile relies on this to tell them apart.
                    BProfileData[27 + (5 * ButtonNum)] = 0x03;
                    BProfileData[28 + (5 * ButtonNum)] = 0x23;
                    BProfileData[29 + (5 * ButtonNum)] = 0x02;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                }
                else if (board == "Media Player")
                {
                    BProfileData[27 + (5 * ButtonNum)] = 0x03;
                    BProfileData[28 + (5 * ButtonNum)] = 0x83;
                    BProfileData[29 + (5 * ButtonNum)] = 0x01;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                }
                else if (board == "Play/ Pause")
                {
                    BProfileData[27 + (5 * ButtonNum)] = 0x03;
                    BProfileData[28 + (5 * ButtonNum)] = 0xCD;
                    BProfileData[29 + (5 * ButtonNum)] = 0x00;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                }
                else if (board == "Next Track")
                {
                    BProfileData[27 + (5 * ButtonNum)] = 0x03;
                    BProfileData[28 + (5 * ButtonNum)] = 0xB5;
                    BProfileData[29 + (5 * ButtonNum)] = 0x00;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                }
                else if (board == "Prev Track")
                {
                    BProfileData[27 + (5 * ButtonNum)] = 0x03;
                    BProfileData[28 + (5 * ButtonNum)] = 0xB6;
                    BProfileData[29 + (5 * ButtonNum)] = 0x00;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                }
                else if (board == "Right Arrow")
                {
                    // The arrow and refresh presets carry no modifier. Copy and Paste carry bit
                    // 0x01, the same bit WndProc records for L-Ctrl.
                    BProfileData[27 + (5 * ButtonNum)] = 0x02;
                    BProfileData[28 + (5 * ButtonNum)] = 0x00;
                    BProfileData[29 + (5 * ButtonNum)] = 0x4F;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                }
                else if (board == "Left Arrow")
                {
                    BProfileData[27 + (5 * ButtonNum)] = 0x02;
                    BProfileData[28 + (5 * ButtonNum)] = 0x00;
                    BProfileData[29 + (5 * ButtonNum)] = 0x50;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                }
                else if (board == "Down Arrow")
                {
                    BProfileData[27 + (5 * ButtonNum)] = 0x02;
                    BProfileData[28 + (5 * ButtonNum)] = 0x00;
                    BProfileData[29 + (5 * ButtonNum)] = 0x51;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                }
                else if (board == "Up Arrow")
                {
                    BProfileData[27 + (5 * ButtonNum)] = 0x02;
                    BProfileData[28 + (5 * ButtonNum)] = 0x00;
                    BProfileData[29 + (5 * ButtonNum)] = 0x52;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                }
                else if (board == "Web Browser Home")
                {
                    BProfileData[27 + (5 * ButtonNum)] = 0x02;
                    BProfileData[28 + (5 * ButtonNum)] = 0x04;
                    // Web Browser Home is key 0x4A with bit 0x04. switchProfile matches it on both
                    // bytes, so the same key without that bit loads as a recorded key instead.
                    BProfileData[29 + (5 * ButtonNum)] = 0x4A;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                }
                else if (board == "Web Browser refresh")
                {
                    BProfileData[27 + (5 * ButtonNum)] = 0x02;
                    BProfileData[28 + (5 * ButtonNum)] = 0x00;
                    BProfileData[29 + (5 * ButtonNum)] = 0x3E;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                }
                else if (board == "Copy")
                {
                    BProfileData[27 + (5 * ButtonNum)] = 0x02;
                    BProfileData[28 + (5 * ButtonNum)] = 0x01;
                    BProfileData[29 + (5 * ButtonNum)] = 0x06;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                    // The recorded-key text is cleared, because a preset replaces any recorded
                    // key.
                    AL1.Text = "";
                }
                else if (board == "Paste")
                {
                    BProfileData[27 + (5 * ButtonNum)] = 0x02;
                    BProfileData[28 + (5 * ButtonNum)] = 0x01;
                    BProfileData[29 + (5 * ButtonNum)] = 0x19;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                    AL1.Text = "";
                }
                else if (board == "Alt-Tab")
                {
                    BProfileData[27 + (5 * ButtonNum)] = 0x02;
                    BProfileData[28 + (5 * ButtonNum)] = 0x04;
                    BProfileData[29 + (5 * ButtonNum)] = 0x2B;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                    AL1.Text = "";
                }
                else if (board == "Show Desktop")
                {
                    BProfileData[27 + (5 * ButtonNum)] = 0x02;
                    BProfileData[28 + (5 * ButtonNum)] = 0x08;
                    BProfileData[29 + (5 * ButtonNum)] = 0x07;
                    BProfileData[30 + (5 * ButtonNum)] = 0x00;
                    BProfileData[31 + (5 * ButtonNum)] = 0x00;
                    AL1.Text = "";
                }
            }
            // Both buttons are enabled even when the handler ran with no selection, as happens
            // after switchProfile clears the lists.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }
        //--------------------------------------------------
        private void Level_Copy_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press handled stops it from bubbling up to the window and starting
            // DragMove.
            e.Handled = true;
        }
        private void Level_Copy_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover shows the ON image of the launch picker button; leaving restores the OFF
            // image.
            LabelSet.BackGround((System.Windows.Controls.Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/KeyAssLaunchON.png", System.UriKind.Absolute), Color1);
        }
        private void Level_Copy_MouseLeave(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((System.Windows.Controls.Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/KeyAssLaunchOFF.png", System.UriKind.Absolute), Color1);
        }
        private void Level_Copy_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The choice is written to the registry right away. Cancel restores the values read
            // when the record was loaded.
            string[] select = WinFormControls.SelectLinkFile(false);

            // This makes sure each level of the key path exists, then reopens the leaf for
            // writing. Value names look like "Profile1Button3App" for profile 1, button 3.
            RegistryKey RK = Registry.CurrentUser;
            RK = RK.OpenSubKey("Software", true);
            RK = RK.CreateSubKey("PelbeRex");
            RK = Registry.CurrentUser;
            RK = RK.OpenSubKey("Software", true);
            RK = RK.OpenSubKey("PelbeRex", true);
            RK = RK.CreateSubKey("GAMING MOUSE");
            RK = Registry.CurrentUser;
            RK = RK.OpenSubKey("Software", true);
            RK = RK.OpenSubKey("PelbeRex", true);
            RK = RK.OpenSubKey("GAMING MOUSE", true);
            RK = RK.CreateSubKey(Define.ModelName);
            RK = Registry.CurrentUser;
            RK = RK.OpenSubKey("Software", true);
            RK = RK.OpenSubKey("PelbeRex", true);
            RK = RK.OpenSubKey("GAMING MOUSE", true);
            RK = RK.OpenSubKey(Define.ModelName, true);
            // Index 0 of the picker's result goes to the App value and index 1 to AppName. This is
            // the same layout as LaunchApp, so Cancel can write LaunchApp straight back.
            RK.SetValue("Profile" + Define.NowProfile + "Button" + ButtonNum + "App", select[0]);
            RK.SetValue("Profile" + Define.NowProfile + "Button" + ButtonNum + "AppName", select[1]);
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }
        /// <summary>
        /// Opens the level dialog modally, then brings both arrays in line with the EEPROM cache
        /// according to its result.
        /// </summary>
        private void Level_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // LevelSetting receives the Apply snapshot, not the working copy.
            LevelSet = new LevelSetting(BProfileRawData);
            // ShowDialog blocks until the level dialog closes, and DialogResult is read
            // afterwards.
            LevelSet.ShowDialog();
            // On OK, both copies reload from the EEPROM cache starting at index 4, dropping edits
            // made here before the level dialog opened. On Cancel the level dialog has sent the
            // cache back to the device, so only the snapshot takes it, and Apply sends the edits
            // kept here.
            if (LevelSet.DialogResult.Value)
            {
                for (int count = 4; BProfileData.Length > count; count++)
                {
                    BProfileRawData[count] = EEPROM.EEPROMAddress.ProfileData[count];
                    BProfileData[count] = EEPROM.EEPROMAddress.ProfileData[count];
                }
            }
            else
            {
                for (int count = 4; BProfileData.Length > count; count++)
                {
                    BProfileRawData[count] = EEPROM.EEPROMAddress.ProfileData[count];
                }
            }
            // This rebuilds the controls and keeps the snapshot set above.
            byte[] RawData = BProfileRawData;
            // initData on its own would leave the snapshot equal to the working copy. Example:
            // after the Cancel path leaves a working byte of 0x05 against a snapshot of 0x03,
            // initData alone would make both 0x05, and Apply would send nothing. Putting RawData
            // back keeps 0x03, so Apply still sends 0x05.
            initData(BProfileData);
            BProfileRawData = RawData;
            // Both buttons are enabled after either result of the level dialog.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }
        //--------------------------------------------------
        private void MRepeat_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Apply and OK are enabled first for every index. The -1 case below turns them off
            // again.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
            // MacroData[0] holds the repeat type and [1] its value, overwriting the first two
            // bytes read from the macro file. The types are 0x05 Play Once, 0x0C Repeat Count,
            // 0x07 While Pressed and 0x04 Toggle.
            switch (MRepeat.SelectedIndex)
            {
                case 0:
                    // Play Once is type 0x05 with value 0.
                    MacroData[0] = 0x05;
                    MacroData[1] = 0x00;
                    break;
                case 1:
                    // The count dialog opens only when this window is active, so the selection
                    // made by switchProfile during loading does not open it.
                    if (IsActive)
                    {
                        // A new count dialog is created on each use and kept in MacroWindow, so
                        // that Window_Closing and Window_Activated can reach it.
                        MacroWindow = new MacroCount();
                        MacroWindow.ShowDialog();
                        if ((bool)MacroWindow.DialogResult)
                        {
                            // The device stores the count minus one, so 3 repeats are stored as 2.
                            // A count of 0 wraps to 255 in the byte cast.
                            MacroData[1] = (byte)(Define.RepeatCount - 1); // value
                            MacroData[0] = 0x0C; //type
                        }
                        else
                        {
                            // Cancelling the count falls back to Play Once, which re-enters this
                            // handler with index 0.
                            MRepeat.SelectedIndex = 0;
                        }
                    }
                    break;
                case 2:
                    // While Pressed is type 0x07 with value 0.
                    MacroData[1] = 0x00; // value
                    MacroData[0] = 0x07; //type
                    break;
                case 3:
                    // Toggle is type 0x04 with value 0.
                    MacroData[0] = 0x04;
                    MacroData[1] = 0x00;
                    break;
                // MAssign_SelectionChanged sets -1 after loading a new macro, so Apply and OK stay
                // off until a repeat mode is chosen again.
                case -1:
                    ApplyB.IsEnabled = false;
                    OKB.IsEnabled = false;
                    break;
            }
        }
        private void MAssign_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // An index of -1, as after ListMacro clears the items, leaves MacroData holding the
            // bytes of the last file read.
            if (MAssign.SelectedIndex > -1)
            {
                System.Windows.Controls.ComboBoxItem Item = new System.Windows.Controls.ComboBoxItem();
                // This replaces MacroData with the whole file, and the upload and cache copies
                // expect at least 240 bytes. The path is built from the item's tooltip, the whole
                // relative name, plus ".mac".
                MacroData = File.ReadAllBytes(MacroFolder + ((System.Windows.Controls.ComboBoxItem)MAssign.Items[MAssign.SelectedIndex]).ToolTip + ".mac");
                // MRepeat becomes usable only once a macro file has been read.
                MRepeat.IsEnabled = true;
                // A fresh repeat choice is forced because the file bytes just overwrote the type
                // and value in MacroData[0..1].
                MRepeat.SelectedIndex = -1;
            }
        }
        //--------------------------------------------------
        private void AL1_KeyDown(object sender, KeyEventArgs e)
        {
            // Swallowing keystrokes keeps typed text out of AL1. Its text is set only from raw
            // input in WndProc.
            e.Handled = true;
        }
    }
}
