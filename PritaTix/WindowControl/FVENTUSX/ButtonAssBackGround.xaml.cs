/*
 * Edits how one mouse button is assigned inside a profile byte image and sends the result to the
 * device. The constructor copies the caller's image, and switchProfile decodes the button's
 * five-byte record, which starts at 27 + 5 * ButtonNum, into the Function combo and its panels.
 * Selection handlers, the sensitivity sliders and raw keyboard capture in WndProc then write new
 * bytes into the working copy. Apply sends the bytes that differ from the baseline, OK also
 * commits them to the shared EEPROM copy, and Cancel sends the shared copy back; a macro choice
 * also sends a 240-byte block with a checksum.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Interop;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Management;
using System.Runtime.InteropServices;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;

using MainPage;
using System.Windows.Media;


namespace PritaTix.WindowControl.FVENTUSX
{
    // The levels are edited in the VENTUS X PLUS Performace dialog: same layout, same constructor,
    // and its OK commits into the shared ProfileData that the caller reloads from.
    using LevelSetting = PritaTix.WindowControl.VENTUSXBLUE.Performace;
    public partial class ButtonAssBackGround : Window
    {
        /// <summary>
        /// Num picks the record to edit, so it is stored before initData decodes anything.
        /// Window_Loaded later turns Apply and OK off, so any enabling done by handlers while the
        /// controls are filled here does not carry over into the opened dialog.
        /// </summary>
        public ButtonAssBackGround (byte[] Data,int Num)
        {
            // InitializeComponent has to run first because every control touched below is a field
            // that it assigns.
            InitializeComponent();
            // MainG's children are passed through Functions.PathUIString once, before the record
            // is decoded into them.
            PathUIString();

            ButtonNum = Num;

            // Only buttons 7 and 8 hide S1. Hidden, unlike Collapsed, keeps S1's space in the
            // layout, so nothing else shifts.
            if (ButtonNum == 7 || ButtonNum == 8)
            {
                S1.Visibility = Visibility.Hidden;
            }
            // ButtonNum is already set at this point, which initData needs because switchProfile
            // indexes the record with it.
            initData(Data);
        }

        private void PathUIString()
        {
            Functions.PathUIString(MainG.Children);
        }

        /// <summary>
        /// Last pointer position relative to the window, refreshed on every MouseMove and read by
        /// the left-button handler to decide whether a press starts a drag. It starts at the
        /// origin, which lies inside the drag strip.
        /// </summary>
        Point WindowMouseXY = new Point(0.0d, 0.0d);

        /// <summary>
        /// White brush passed to every LabelSet.BackGround call when a label's image is swapped.
        /// </summary>
        SolidColorBrush Color1 = new SolidColorBrush( Color.FromRgb(255, 255, 255) );

        /// <summary>
        /// Root scanned for macro files, under the user's Documents folder. It ends in a backslash,
        /// so removing it from a full path leaves a relative name, and adding a relative name to it
        /// gives the full path again, as MAssign_SelectionChanged does.
        /// </summary>
        string MacroFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\PelbeRex\GAMING MOUSE\VENTUSX\Macro\";
        /// <summary>
        /// Result of the latest raw keyboard capture. Each capture replaces it, and its Action and
        /// Button are read right after.
        /// </summary>
        MainPage.Macro.Macrox KeyData = new MainPage.Macro.Macrox();
        
        /// <summary>
        /// Launch path at index 0 and display name at index 1, as switchProfile read them; Cancel
        /// writes both back to the registry. Before the first decode it holds two empty strings.
        /// </summary>
        string[] LaunchApp = { "", "" };

        /// <summary>
        /// Macro image sent on OK or Apply. Bytes 0 and 1 take the repeat mode and count from
        /// MRepeat_SelectionChanged, and the rest comes from the chosen .mac file, which replaces
        /// the whole array. It starts as 240 zero bytes, the amount the send path copies.
        /// </summary>
        byte[] MacroData = new byte[240];

        /// <summary>
        /// Child dialogs are kept in fields so that Window_Activated can bring them forward and
        /// Window_Closing can close them. Each stays null until its dialog is first opened and then
        /// keeps the last instance.
        /// </summary>
        Window LevelSet;
        Window MacroWindow;

        /// <summary>
        /// Index of the edited button. Its record is the five bytes from 27 + 5 * ButtonNum, so
        /// button 3 owns bytes 42 to 46. The macro code also uses it to pick a per-button buffer
        /// and to build the device slot ButtonNum + NowProfile * 8.
        /// </summary>
        int ButtonNum;

        

        /// <summary>
        /// Working copy that every handler edits; initData fills it together with the baseline
        /// below.
        /// </summary>
        byte[] BProfileData;
        /// <summary>
        /// Baseline that Apply compares against. Apply moves it forward byte by byte, and
        /// Level_MouseLeftButtonUp resets it from the shared copy.
        /// </summary>
        byte[] BProfileRawData;
        /// <summary>
        /// Refills MAssign with every .mac file under MacroFolder, subfolders included, in the
        /// order GetFiles returns them. Content shows the relative name shortened by SmallerString
        /// to 28, while ToolTip keeps it whole, because MAssign_SelectionChanged rebuilds the file
        /// path from the ToolTip. Example: MacroFolder plus FPS\Reload.mac is shown and stored as
        /// FPS\Reload.
        /// </summary>
        private void ListMacro()
        {
            // Clearing first keeps repeated calls, one for each macro selection in the Function
            // combo, from stacking duplicate entries.
            MAssign.Items.Clear();
            string[] Files = System.IO.Directory.GetFiles(MacroFolder, "*.mac", System.IO.SearchOption.AllDirectories);
            for (int i = 0; Files.Length > i; i++)
            {
                ComboBoxItem boxItem1 = new ComboBoxItem();
                boxItem1.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                boxItem1.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                boxItem1.Width = 212;
                boxItem1.Height = 25;
                boxItem1.MaxWidth = 212;
                boxItem1.MinHeight = 25;

                boxItem1.MaxWidth = 212;
                boxItem1.MinHeight = 25;

                // TryFindResource returns null when the style is not found, and the item then
                // keeps the default look.
                boxItem1.Style = (System.Windows.Style)this.TryFindResource("TtComboBoxItemII");
                boxItem1.FontSize = 14d;
                // The verbatim @"\\" is two backslashes and "\\" is one, so doubled separators
                // collapse before the folder prefix is stripped; otherwise the prefix would not
                // match.
                boxItem1.Content = Functions.SmallerString( Files[i].Replace( @"\\","\\" ).Replace(MacroFolder, "").Replace(".mac", ""),28);
                boxItem1.ToolTip = Files[i].Replace( @"\\", "\\" ).Replace(MacroFolder, "").Replace(".mac", "");
                MAssign.Items.Add(boxItem1);
                boxItem1 = null;
            }
        }
        /// <summary>
        /// Decodes the record's type byte, at 27 + 5 * ButtonNum, into a Function index, the
        /// matching sub-selection and the visible panel. The sub-selections mirror what
        /// SingleKeyFunction_SelectionChanged and ComboBox_SelectionChanged write, so a record
        /// decoded here and picked again writes the same bytes. A type with no case falls to
        /// Function index 7.
        /// </summary>
        private void switchProfile()
        {
            
            // All three combos are cleared to -1 first, so each assignment below is a real change
            // and WPF raises SelectionChanged even when the index equals the one from an earlier
            // decode, as after a reload on 0xA203.
            Function.SelectedIndex = -1;
            SenFunction.SelectedIndex = -1;
            SingleKeyFunction.SelectedIndex = -1;
            // The key labels are emptied because only the keyboard branch refills CL1, and AL1 is
            // filled only by key capture.
            CL1.Content = "";
            AL1.Text = "";
            switch (BProfileData[27+5*ButtonNum])
            {
                // Type 0x00 has two sub-cases: a second record byte of 0 selects index 6 and 1
                // selects index 7, the Scroll Up and Scroll Down entries the selection handler
                // writes as 0x00 with 0x00 or 0x01. Any other value leaves SingleKeyFunction at
                // -1.
                case 0x00://單鍵
                    switch(BProfileData[28+5*ButtonNum])
                    {
                        case 0x00:
                            SingleKeyFunction.SelectedIndex = 6;
                            break;
                        case 0x01:
                            SingleKeyFunction.SelectedIndex = 7;
                            break;
                    }
                    // MRB makes the mouse-style list, SingleKeyFunction, the active one, as
                    // MRB_Checked enables it and disables the keyboard list.
                    MRB.IsChecked=true;
                    Function.SelectedIndex = 2;
                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    break;
                // Type 0x01 holds one button bit in the second byte: 0x01, 0x02, 0x04, 0x08 and
                // 0x10 select indices 0, 1, 2, 4 and 5, the Click, Right Button, Scroll Button,
                // Backward and Forward entries. Index 3 is skipped because it belongs to Double
                // Click, type 0x04. A mask with two bits, such as 0x03, selects nothing.
                case 0x01:
                    switch (BProfileData[28 + 5 * ButtonNum])
                    {
                        case 0x01:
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
                    }
                    MRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    break;
                // Type 0x02 is a key record, with a modifier mask in the second byte and a key
                // code in the third. Presets are tested first, in the same byte pairs
                // SingleKeyFunction_SelectionChanged writes for them, and only an unmatched record
                // is shown as a plain key name in CL1.
                case 0x02://鍵盤
                    KRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    
                    // The first five tests look at the key code alone, so 0x4F selects index 0
                    // whatever the modifier byte holds; the later ones need both bytes. Example:
                    // modifier 0x04 with code 0x4A selects index 4, the pair written for Web
                    // Browser Home, while 0x4A with another modifier falls through to the plain
                    // key display.
                    if (BProfileData[29+5*ButtonNum] == 0x4F)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 0;
                    }
                    else if (BProfileData[29 + 5 * ButtonNum] == 0x50)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 1;
                    }
                    else if (BProfileData[29 + 5 * ButtonNum] == 0x51)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 2;
                    }
                    else if (BProfileData[29 + 5 * ButtonNum] == 0x52)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 3;
                    }
                    else if (BProfileData[29 + 5 * ButtonNum] == 0x3E)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 5;
                    }
                    else if (BProfileData[29 + 5 * ButtonNum] == 0x4A && BProfileData[28 + 5 * ButtonNum] == 0x04)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 4;
                    }
                    else if (BProfileData[29 + 5 * ButtonNum] == 0x06 && BProfileData[28 + 5 * ButtonNum] == 0x01)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 6;
                    }
                    else if (BProfileData[29 + 5 * ButtonNum] == 0x19 && BProfileData[28 + 5 * ButtonNum] == 0x01)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 7;
                    }
                    else if (BProfileData[29 + 5 * ButtonNum] == 0x2B && BProfileData[28 + 5 * ButtonNum] == 0x04)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 8;
                    }
                    else if (BProfileData[29 + 5 * ButtonNum] == 0x07 && BProfileData[28 + 5 * ButtonNum] == 0x08)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 9;
                    }
                    else
                    {
                        // With no preset match, CL1 shows one name: the key's own name when the
                        // modifier byte is 0, or else the name of the single modifier bit set,
                        // looked up by a fixed code running from 0x70 for bit 0x01 to 0x77 for bit
                        // 0x80. When a modifier bit is set the key code is not shown, and a mask
                        // with two bits set leaves CL1 empty.
                        switch (BProfileData[28 + 5 * ButtonNum])
                        {
                            case 0x00:
                                CL1.Content = MainPage.Macro.GetKeyData(BProfileData[29 + 5 * ButtonNum])[0];
                                break;
                            case 0x01:
                                CL1.Content = MainPage.Macro.GetKeyData(0x70)[0];
                                break;
                            case 0x02:
                                CL1.Content = MainPage.Macro.GetKeyData(0x71)[0];
                                break;
                            case 0x04:
                                CL1.Content = MainPage.Macro.GetKeyData(0x72)[0];
                                break;
                            case 0x08:
                                CL1.Content = MainPage.Macro.GetKeyData(0x73)[0];
                                break;
                            case 0x10:
                                CL1.Content = MainPage.Macro.GetKeyData(0x74)[0];
                                break;
                            case 0x20:
                                CL1.Content = MainPage.Macro.GetKeyData(0x75)[0];
                                break;
                            case 0x40:
                                CL1.Content = MainPage.Macro.GetKeyData(0x76)[0];
                                break;
                            case 0x80:
                                CL1.Content = MainPage.Macro.GetKeyData(0x77)[0];
                                break;
                        }
                    }
                    break;
                // Type 0x03 is chosen by the third byte and then the second. With 0x00, codes
                // 0xEA, 0xE9, 0xB5, 0xB6 and 0xCD select 9, 8, 13, 14 and 12; 0x01 with 0x83
                // selects 11; 0x02 with 0x23 selects 10. These are the pairs written for Volume
                // Down, Volume Up, Next Track, Prev Track, Play/ Pause, Media Player and Web
                // Browser. Unlisted pairs leave the list at -1.
                case 0x03://媒控鍵
                    
                    switch (BProfileData[29 + 5 * ButtonNum])
                    {
                        case 0x00:
                            switch (BProfileData[28 + 5 * ButtonNum])
                            {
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
                            switch (BProfileData[28 + 5 * ButtonNum])
                            {
                                case 0x83:
                                    SingleKeyFunction.SelectedIndex = 11;
                                    break;
                            }
                            break;
                        case 0x02:
                            switch (BProfileData[28 + 5 * ButtonNum])
                            {
                                case 0x23:
                                    SingleKeyFunction.SelectedIndex = 10;
                                    break;
                            }
                            break;
                    }
                    MRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    break;
                // Type 0x04 needs no sub-byte check; it decodes straight to the Double Click
                // entry, which writes this type with its fixed parameter bytes.
                case 0x04:
                    MRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    SingleKeyFunction.SelectedIndex = 3;
                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    break;
                // Function moves to index 1 before the search: MAssign is filled only by
                // ListMacro, which ComboBox_SelectionChanged calls for index 1, so the names below
                // exist only after that has run. The wait cursor covers GetMacro and the file read
                // started by selecting a macro.
                case 0x06:
                    Function.SelectedIndex = 1;
                    this.Cursor = Cursors.Wait;
                    // GetMacro returns the stored macro name at index 0 and its repeat mode, as
                    // text, at index 1.
                    string[] Macrox = MainPage.Functions.GetMacro(MainPage.Define.NowProfile, ButtonNum);
                    
                    // The name is compared with each item's shown Content; the first equal item is
                    // selected, and with no match MAssign keeps no selection.
                    for (int i = 0; MAssign.Items.Count > i; i++)
                    {
                        if (((ComboBoxItem)MAssign.Items[i]).Content.ToString() == Macrox[0])
                        {
                            // Selecting the macro reloads MacroData and clears MRepeat through
                            // MAssign_SelectionChanged, which is why the repeat mode is restored
                            // only after this loop.
                            MAssign.SelectedIndex = i;
                            break;
                        }
                    }
                    
                    // Repeat codes map back to MRepeat indices in the pairs
                    // MRepeat_SelectionChanged writes: 5 to 0, 12 to 1, 7 to 2, 4 to 3, and any
                    // other number to 0. Text that is not a number throws, is swallowed, and
                    // leaves MRepeat where MAssign_SelectionChanged put it.
                    try
                    {
                        switch (Convert.ToInt32(Macrox[1]))
                        {
                            case 4:
                                MRepeat.SelectedIndex = 3;
                                break;
                            case 5:
                                MRepeat.SelectedIndex = 0;
                                break;
                            case 7:
                                MRepeat.SelectedIndex = 2;
                                break;
                            // Index 1 opens the count dialog only while this window is active, so
                            // restoring it during construction prompts for nothing and keeps bytes
                            // 0 and 1 as read from the macro file.
                            case 12:
                                MRepeat.SelectedIndex = 1;
                                break; 
                            default:
                                MRepeat.SelectedIndex = 0;
                                break;
                        }
                    }
                    catch (SystemException) { }
                    this.Cursor = null;
                    break;
                // Types 0x09, 0x0A, 0x0B, 0x0C, 0x10 and 0x15 all open the sensitivity panel.
                // Their SenFunction indices 1, 2, 4, 5, 0 and 3 are the entries the selection
                // handler writes as Level up, Level down, Rotate [+], Rotate [-], Temporary and On
                // The Fly.
                case 0x09:
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 1;
                    SingleKey.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Visible;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    break;
                case 0x0A:
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 2;
                    SingleKey.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Visible;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    break;
                case 0x0B:
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 4;
                    SingleKey.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Visible;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    break;
                case 0x0C:
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 5;
                    SingleKey.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Visible;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    break;
                case 0x10:
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 0;
                    SenGrid.Visibility = Visibility.Visible;
                    SingleKey.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    break;
                case 0x15:
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 3;
                    SingleKey.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Visible;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    break;
                // Types 0x0D, 0x0E and 0x0F only set Function; ComboBox_SelectionChanged writes
                // these same type bytes for indices 5, 6 and 4, with the four parameter bytes
                // zeroed.
                case 0x0D:
                    Function.SelectedIndex = 5;
                    break;
                case 0x0E:
                    Function.SelectedIndex = 6;
                    break;
                case 0x0F:
                    Function.SelectedIndex = 4;
                    break;
                // Any other type, 0xFF included, shows index 7, the None entry that
                // ComboBox_SelectionChanged writes as 0xFF.
                default:
                    Function.SelectedIndex = 7;
                    break;
            }
            // The launch target is read for every record type, not only 0x0F, because Cancel
            // writes LaunchApp back unconditionally and the browse button may already have changed
            // the registry.
            LaunchApp = MainPage.Functions.RunApp(MainPage.Define.NowProfile, ButtonNum, false, MainPage.Define.ModelName);
        }

        /// <summary>
        /// This copies into two fresh arrays, so the caller's array is never written. BProfileData
        /// is the copy that gets edited, and BProfileRawData is the Apply baseline. It is called
        /// again on message 0xA203, where it drops unapplied edits, and after LevelSetting.
        /// </summary>
        private void initData(byte[] Data)
        {
            BProfileData = new byte[Data.Length];
            BProfileRawData = new byte[Data.Length];
            for (int i = 0; Data.Length > i; i++ )
            {
                BProfileData[i] = Data[i];
                BProfileRawData[i] = Data[i];
            }
            // switchProfile runs on the fresh copy, so the controls are rebuilt from the record
            // just copied and not from earlier edits.
            switchProfile();
        }

        //Raw Input
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Only message 0x00FF is handled here. handled is never set, so WPF still processes
            // every message after this hook. Within 0x00FF, wParam values 0xA203 and 0xA303 are
            // custom notices, and anything else is read as raw input.
            if (Msg == 0x00FF)
            {
                switch ((int)wParam)
                {
                    // The reload replaces both copies from the shared EEPROM copy, dropping
                    // unapplied edits and resetting the baseline. The notice then goes to the
                    // first owned window, if there is one, through PostMessage, which queues it
                    // and returns without waiting.
                    case 0xA203:
                        //驅動程式關閉
                        this.Cursor = Cursors.Wait;
                        initData(EEPROM.EEPROMAddress.ProfileData);
                        this.Cursor = null;
                        
                        if (this.OwnedWindows.Count > 0)
                        {
                            NativeMethods.PostMessage(new WindowInteropHelper(this.OwnedWindows[0]).Handle, Msg, wParam, lParam);
                        }
                        return IntPtr.Zero;

                    // 0xA303 changes nothing in this dialog and is only passed on to the first
                    // owned window.
                    case 0xA303:
                        if (this.OwnedWindows.Count > 0)
                        {
                            NativeMethods.PostMessage(new WindowInteropHelper(this.OwnedWindows[0]).Handle, Msg, wParam, lParam);
                        }
                        return IntPtr.Zero;
                }

                // GetRawData parses the input behind lParam, and RawD[0][2] is passed on as the
                // device handle. The first GetRawInputDeviceInfo call, with a null buffer, only
                // fills pcbSize; the second fills a buffer of that size, which is freed as soon as
                // the name is copied out.
                ArrayList[] RawD = MainPage.Functions.GetRawData(lParam);
                uint pcbSize = 0;
                MainPage.RawHIDInput.GetRawInputDeviceInfo((IntPtr)RawD[0][2], 0x20000007, IntPtr.Zero, ref pcbSize);
                IntPtr pData = Marshal.AllocHGlobal((int)pcbSize);
                MainPage.RawHIDInput.GetRawInputDeviceInfo((IntPtr)RawD[0][2], 0x20000007, pData, ref pcbSize);
                String deviceName = Marshal.PtrToStringAnsi(pData);
                Marshal.FreeHGlobal(pData);

                deviceName.ToUpper();

                

                // Capture runs only when RawD[0][1] is 1 and KRB is checked, so key presses are
                // ignored while the mouse-style list is active.
                if (Convert.ToInt32(RawD[0][1]) == 1)
                {
                    if (KRB.IsChecked.Value)
                    {
                        MainPage.Macro.initKeyDatax();
                        KeyData = MainPage.Macro.RecordMacro(hwnd, Msg, wParam, lParam);

                        // Only a result whose Action equals Language.S75 is stored; any other
                        // action leaves the record and AL1 as they were.
                        if (KeyData.Action == MainPage.Language.S75)//按鍵
                        {
                            AL1.Text = KeyData.Button;

                            // Each of the eight modifier names becomes a modifier-only record:
                            // type 0x02, one bit in the second byte from 0x01 for L-Ctrl to 0x80
                            // for R-Win, and a zero key code. These are the bits switchProfile
                            // turns back into a modifier name. Example: R-Shift on button 2 writes
                            // 0x02, 0x20, 0, 0, 0 at bytes 37 to 41.
                            if (KeyData.Button == @"L-Ctrl")
                            {
                                BProfileData[27 + 5 * ButtonNum] = 0x02;
                                BProfileData[28 + 5 * ButtonNum] = 0x01;//L-Ctrl
                                BProfileData[29 + 5 * ButtonNum] = 0x00;
                                BProfileData[30 + 5 * ButtonNum] = 0x00;
                                BProfileData[31 + 5 * ButtonNum] = 0x00;
                            }
                            else if (KeyData.Button == @"L-Shift")
                            {
                                BProfileData[27 + 5 * ButtonNum] = 0x02;
                                BProfileData[28 + 5 * ButtonNum] = 0x02;//L-Shift
                                BProfileData[29 + 5 * ButtonNum] = 0x00;
                                BProfileData[30 + 5 * ButtonNum] = 0x00;
                                BProfileData[31 + 5 * ButtonNum] = 0x00;
                            }
                            else if (KeyData.Button == @"L-Alt")
                            {
                                BProfileData[27 + 5 * ButtonNum] = 0x02;
                                BProfileData[28 + 5 * ButtonNum] = 0x04;//L-Alt
                                BProfileData[29 + 5 * ButtonNum] = 0x00;
                                BProfileData[30 + 5 * ButtonNum] = 0x00;
                                BProfileData[31 + 5 * ButtonNum] = 0x00;
                            }
                            else if (KeyData.Button == @"L-Win")
                            {
                                BProfileData[27 + 5 * ButtonNum] = 0x02;
                                BProfileData[28 + 5 * ButtonNum] = 0x08;//L-Win
                                BProfileData[29 + 5 * ButtonNum] = 0x00;
                                BProfileData[30 + 5 * ButtonNum] = 0x00;
                                BProfileData[31 + 5 * ButtonNum] = 0x00;
                            }
                            else if (KeyData.Button == @"R-Ctrl")
                            {
                                BProfileData[27 + 5 * ButtonNum] = 0x02;
                                BProfileData[28 + 5 * ButtonNum] = 0x10;//R-Ctrl
                                BProfileData[29 + 5 * ButtonNum] = 0x00;
                                BProfileData[30 + 5 * ButtonNum] = 0x00;
                                BProfileData[31 + 5 * ButtonNum] = 0x00;
                            }
                            else if (KeyData.Button == @"R-Shift")
                            {
                                BProfileData[27 + 5 * ButtonNum] = 0x02;
                                BProfileData[28 + 5 * ButtonNum] = 0x20;//R-Shift
                                BProfileData[29 + 5 * ButtonNum] = 0x00;
                                BProfileData[30 + 5 * ButtonNum] = 0x00;
                                BProfileData[31 + 5 * ButtonNum] = 0x00;
                            }
                            else if (KeyData.Button == @"R-Alt")
                            {
                                BProfileData[27 + 5 * ButtonNum] = 0x02;
                                BProfileData[28 + 5 * ButtonNum] = 0x40;//R-Alt
                                BProfileData[29 + 5 * ButtonNum] = 0x00;
                                BProfileData[30 + 5 * ButtonNum] = 0x00;
                                BProfileData[31 + 5 * ButtonNum] = 0x00;
                            }
                            else if (KeyData.Button == @"R-Win")
                            {
                                BProfileData[27 + 5 * ButtonNum] = 0x02;
                                BProfileData[28 + 5 * ButtonNum] = 0x80;//R-Win
                                BProfileData[29 + 5 * ButtonNum] = 0x00;
                                BProfileData[30 + 5 * ButtonNum] = 0x00;
                                BProfileData[31 + 5 * ButtonNum] = 0x00;
                            }
                            else
                            {
                                // Any other key is stored with no modifier and the code
                                // GetKeyScanCode returns. Each capture replaces the whole record,
                                // so a modifier captured earlier is not combined with this key.
                                BProfileData[27 + 5 * ButtonNum] = 0x02;
                                BProfileData[28 + 5 * ButtonNum] = 0x00;
                                BProfileData[29 + 5 * ButtonNum] = MainPage.Macro.GetKeyScanCode(KeyData.Button, KeyData.Action);
                                BProfileData[30 + 5 * ButtonNum] = 0x00;
                                BProfileData[31 + 5 * ButtonNum] = 0x00;
                            }
                            // Enabling here is what lets a captured key be sent, since
                            // Window_Loaded opens the dialog with both buttons disabled.
                            ApplyB.IsEnabled = true;
                            OKB.IsEnabled = true;
                        }
                    }
                }
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Closes the child dialogs along with this window. Each close has its own try, so an
        /// exception from one does not stop the other from being closed.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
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

        /// <summary>
        /// Activating this window also activates its child dialogs, which brings an open modal
        /// child back in front of it. Any SystemException from either child is swallowed
        /// separately.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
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

        /// <summary>
        /// The hook is added in Loaded because the window handle exists by then, and RegRawInput2
        /// registers that same handle so raw input reaches WndProc. Apply and OK are switched off
        /// last, after construction has run every handler that enables them, so the dialog opens
        /// with nothing pending.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //設定Raw Input
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            source.AddHook(new HwndSourceHook(WndProc));
            Functions.RegRawInput2(new WindowInteropHelper(this).Handle);
            ApplyB.IsEnabled = false;
            OKB.IsEnabled = false;
        }

        /// <summary>
        /// Only a press in the strip with X below 545 and Y below 33 starts a drag; the position is
        /// the one stored by the last MouseMove, not taken from this event. DragMove throws
        /// InvalidOperationException when the left button is no longer down, and that is ignored.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            
            try
            {
                if (WindowMouseXY.X < 545 && WindowMouseXY.Y < 33)
                {
                    this.DragMove();
                }
            }
            catch (InvalidOperationException) { }
        }

        /// <summary>
        /// Keeps WindowMouseXY current for the drag test in Window_MouseLeftButtonDown.
        /// </summary>
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            WindowMouseXY = Mouse.GetPosition(this);
        }

        /// <summary>
        /// Hovering swaps the button label to its ON image, and leaving swaps it back to OFF.
        /// </summary>
        private void ApplyB_MouseEnter(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri(@"pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), Color1);
        }

        private void ApplyB_MouseLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri(@"pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), Color1);
        }

        /// <summary>
        /// Marks the press handled so the window's own mouse handlers, including the drag handler,
        /// do not also act on it.
        /// </summary>
        private void ApplyB_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Cancel restores the device, the registry entry and the low-nibble setting, then closes
        /// with a false result; nothing in the shared EEPROM copy is changed.
        /// </summary>
        private void CancelB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // This undoes every byte that differs from the shared EEPROM copy, in the working copy
            // or in the Apply baseline, and sends each one to the device, since Apply may already
            // have written it. Apply does not update the shared copy, so changes pushed by Apply
            // are reverted here as well, even when the working copy was changed back. The device
            // offset is i - 4, so the loop starts at 4.
            for (int i = 4; BProfileData.Length > i; i++)
            {
                if (BProfileData[i] != EEPROM.EEPROMAddress.ProfileData[i] || BProfileRawData[i] != EEPROM.EEPROMAddress.ProfileData[i])
                {
                    // BProfileData is restored as well as sent, so byte 7 read below holds the
                    // shared copy's value.
                    BProfileData[i] = EEPROM.EEPROMAddress.ProfileData[i];
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)(i - 4), BProfileData[i] }, MainPage.Define.MouseDevice, 9);
                }
            } 
            // This creates HKCU\Software\PelbeRex\GAMING MOUSE\VENTUSX one level at a time and
            // then reopens it writable. The launch values go back to what switchProfile read,
            // because Browse writes them immediately. Example: NowProfile 0 and ButtonNum 3 give
            // the value names Profile0Button3App and Profile0Button3AppName.
            RegistryKey key = Registry.CurrentUser;
            key = key.OpenSubKey("Software", true);
            key = key.CreateSubKey("PelbeRex");

            key = Registry.CurrentUser;
            key = key.OpenSubKey("Software", true);
            key = key.OpenSubKey("PelbeRex", true);
            key = key.CreateSubKey("GAMING MOUSE");

            key = Registry.CurrentUser;
            key = key.OpenSubKey("Software", true);
            key = key.OpenSubKey("PelbeRex", true);
            key = key.OpenSubKey("GAMING MOUSE", true);
            key = key.CreateSubKey("VENTUSX");

            key = Registry.CurrentUser;
            key = key.OpenSubKey("Software", true);
            key = key.OpenSubKey("PelbeRex", true);
            key = key.OpenSubKey("GAMING MOUSE", true);
            key = key.OpenSubKey("VENTUSX", true);
            key.SetValue("Profile" + MainPage.Define.NowProfile + "Button" + ButtonNum + "App", LaunchApp[0]);
            key.SetValue("Profile" + MainPage.Define.NowProfile + "Button" + ButtonNum + "AppName", LaunchApp[1]);

            // BProfileData[7] is formatted as two hex digits and only the second is parsed back,
            // which keeps its low four bits: 0x23 gives "23", then "3", then 3. That value is sent
            // with sub-command 0x01.
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x01, Convert.ToByte( String.Format("{0:X2}", BProfileData[7]).Substring(1,1),16) }, MainPage.Define.MouseDevice, 9);

            // Setting DialogResult closes the window and makes ShowDialog return false to the
            // caller.
            this.DialogResult = false;
        }

        /// <summary>
        /// Commits in two stages: for a macro assignment the macro block is stored and sent first,
        /// then every changed record byte goes to the shared copy and to the device, and the window
        /// closes with a true result.
        /// </summary>
        private void OKB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // With the macro function chosen, OK does nothing until both a macro and a repeat mode
            // are picked; the early return also skips the record bytes and leaves the dialog open.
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
                // The macro is copied into the shared buffer picked by NowProfile 0 to 4 and
                // ButtonNum 0 to 7. Any other pair has no case, so only the device receives the
                // block.
                byte NowProfile = MainPage.Define.NowProfile;
                switch (NowProfile)
                {
                    case 0x00:
                        switch (ButtonNum)
                        {
                            case 0x00://第一鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro1[i] = MacroData[i];
                                }
                                break;
                            case 0x01://第二鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro2[i] = MacroData[i];
                                }
                                break;
                            case 0x02://第三鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro3[i] = MacroData[i];
                                }
                                break;
                            case 0x03://第四鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro4[i] = MacroData[i];
                                }
                                break;
                            case 0x04://第五鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro5[i] = MacroData[i];
                                }
                                break;
                            case 0x05://第六鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro6[i] = MacroData[i];
                                }
                                break;
                            case 0x06://第七鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro7[i] = MacroData[i];
                                }
                                break;
                            case 0x07://第八鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro8[i] = MacroData[i];
                                }
                                break;
                        }
                        break;
                    case 0x01:
                        switch (ButtonNum)
                        {
                            case 0x00://第一鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro1[i] = MacroData[i];
                                }
                                break;
                            case 0x01://第二鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro2[i] = MacroData[i];
                                }
                                break;
                            case 0x02://第三鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro3[i] = MacroData[i];
                                }
                                break;
                            case 0x03://第四鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro4[i] = MacroData[i];
                                }
                                break;
                            case 0x04://第五鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro5[i] = MacroData[i];
                                }
                                break;
                            case 0x05://第六鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro6[i] = MacroData[i];
                                }
                                break;
                            case 0x06://第七鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro7[i] = MacroData[i];
                                }
                                break;
                            case 0x07://第八鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro8[i] = MacroData[i];
                                }
                                break;
                        }
                        break;
                    case 0x02:
                        switch (ButtonNum)
                        {
                            case 0x00://第一鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro1[i] = MacroData[i];
                                }
                                break;
                            case 0x01://第二鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro2[i] = MacroData[i];
                                }
                                break;
                            case 0x02://第三鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro3[i] = MacroData[i];
                                }
                                break;
                            case 0x03://第四鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro4[i] = MacroData[i];
                                }
                                break;
                            case 0x04://第五鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro5[i] = MacroData[i];
                                }
                                break;
                            case 0x05://第六鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro6[i] = MacroData[i];
                                }
                                break;
                            case 0x06://第七鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro7[i] = MacroData[i];
                                }
                                break;
                            case 0x07://第八鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro8[i] = MacroData[i];
                                }
                                break;
                        }
                        break;
                    case 0x03:
                        switch (ButtonNum)
                        {
                            case 0x00://第一鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro1[i] = MacroData[i];
                                }
                                break;
                            case 0x01://第二鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro2[i] = MacroData[i];
                                }
                                break;
                            case 0x02://第三鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro3[i] = MacroData[i];
                                }
                                break;
                            case 0x03://第四鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro4[i] = MacroData[i];
                                }
                                break;
                            case 0x04://第五鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro5[i] = MacroData[i];
                                }
                                break;
                            case 0x05://第六鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro6[i] = MacroData[i];
                                }
                                break;
                            case 0x06://第七鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro7[i] = MacroData[i];
                                }
                                break;
                            case 0x07://第八鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro8[i] = MacroData[i];
                                }
                                break;
                        }
                        break;
                    case 0x04:
                        switch (ButtonNum)
                        {
                            case 0x00://第一鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro1[i] = MacroData[i];
                                }
                                break;
                            case 0x01://第二鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro2[i] = MacroData[i];
                                }
                                break;
                            case 0x02://第三鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro3[i] = MacroData[i];
                                }
                                break;
                            case 0x03://第四鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro4[i] = MacroData[i];
                                }
                                break;
                            case 0x04://第五鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro5[i] = MacroData[i];
                                }
                                break;
                            case 0x05://第六鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro6[i] = MacroData[i];
                                }
                                break;
                            case 0x06://第七鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro7[i] = MacroData[i];
                                }
                                break;
                            case 0x07://第八鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro8[i] = MacroData[i];
                                }
                                break;
                        }
                        break;
                }

                // The packet is 244 bytes: 0x04 and 0x1A, the profile number, a checksum, then
                // MacroData's first 240 bytes from index 4. Bytes 4 to 243 are summed into a byte,
                // which wraps at 256, and a nonzero sum is replaced by 256 minus it, so bytes 3 to
                // 243 add up to 0 modulo 256. Example: a sum of 0x30 gives 0xD0, and 0x30 + 0xD0 =
                // 0x100.
                byte[] Data = new byte[244];
                Data[0] = 0x04;
                Data[1] = 0x1A;
                Data[2] = MainPage.Define.NowProfile;
                byte CheckSum = 0;
                for (int i = 4; i < 244; i++)
                {
                    Data[i] = MacroData[i - 4];
                }
                for (int i = 4; i < 244; i++)
                {
                    CheckSum += Data[i];
                }
                if (Convert.ToInt16(CheckSum) != 0)
                {
                    CheckSum = Convert.ToByte(((255 - CheckSum) + 1));
                }
                Data[3] = Convert.ToByte(CheckSum);
                // Sub-command 0x0B first names the slot ButtonNum + NowProfile * 8, so profile 2,
                // button 3 is slot 19. After DelayTime(300) the block itself goes out through
                // HIDSetFeature.
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0B, (byte)(ButtonNum + MainPage.Define.NowProfile * 8), 0x01 }, MainPage.Define.MouseDevice, 9);
                MainPage.Functions.DelayTime(300);
                MainPage.Functions.HIDSetFeature(Data, MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, 0x080D, 0x04, 0x01, 0x080D, 500);
            }
            
            // Every changed byte goes to the shared EEPROM copy, to the per-profile mirror for
            // NowProfile 0 to 4, and to the device at offset i - 4. The comparison is made against
            // the shared copy, so bytes already sent by Apply are sent again, and against
            // BProfileRawData, so a byte Apply sent and the user then changed back is sent too.
            for (int i = 0; this.BProfileData.Length > i; i++)
            {
                if (BProfileData[i] != EEPROM.EEPROMAddress.ProfileData[i] || BProfileRawData[i] != BProfileData[i])
                {
                    // A NowProfile outside 0 to 4 has no case below, so only the shared copy and
                    // the device take the byte.
                    EEPROM.EEPROMAddress.ProfileData[i] = BProfileData[i];
                    byte NowProfile = MainPage.Define.NowProfile;
                    switch (NowProfile)
                    {
                        case 0x00:
                            EEPROM.EEPROMAddress.Profile1Data[i] = BProfileData[i];
                            break;
                        case 0x01:
                            EEPROM.EEPROMAddress.Profile2Data[i] = BProfileData[i];
                            break;
                        case 0x02:
                            EEPROM.EEPROMAddress.Profile3Data[i] = BProfileData[i];
                            break;
                        case 0x03:
                            EEPROM.EEPROMAddress.Profile4Data[i] = BProfileData[i];
                            break;
                        case 0x04:
                            EEPROM.EEPROMAddress.Profile5Data[i] = BProfileData[i];
                            break;
                    }
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)(i - 4), BProfileData[i] }, MainPage.Define.MouseDevice, 9);
                }
            }
            // Setting DialogResult closes the window and makes ShowDialog return true to the
            // caller.
            this.DialogResult = true;
        }

        /// <summary>
        /// Sends pending edits without closing. The macro branch matches OK's and also stores the
        /// block in the shared per-button buffer; only the record bytes stay out of the shared
        /// copy, which is what Cancel relies on to undo them.
        /// </summary>
        private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Apply also waits for both a macro and a repeat choice; the early return sends
            // nothing and leaves Apply enabled.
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
                byte NowProfile = MainPage.Define.NowProfile;
                switch (NowProfile)
                {
                    case 0x00:
                        switch (ButtonNum)
                        {
                            case 0x00://第一鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro1[i] = MacroData[i];
                                }
                                break;
                            case 0x01://第二鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro2[i] = MacroData[i];
                                }
                                break;
                            case 0x02://第三鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro3[i] = MacroData[i];
                                }
                                break;
                            case 0x03://第四鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro4[i] = MacroData[i];
                                }
                                break;
                            case 0x04://第五鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro5[i] = MacroData[i];
                                }
                                break;
                            case 0x05://第六鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro6[i] = MacroData[i];
                                }
                                break;
                            case 0x06://第七鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro7[i] = MacroData[i];
                                }
                                break;
                            case 0x07://第八鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro8[i] = MacroData[i];
                                }
                                break;
                        }
                        break;
                    case 0x01:
                        switch (ButtonNum)
                        {
                            case 0x00://第一鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro1[i] = MacroData[i];
                                }
                                break;
                            case 0x01://第二鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro2[i] = MacroData[i];
                                }
                                break;
                            case 0x02://第三鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro3[i] = MacroData[i];
                                }
                                break;
                            case 0x03://第四鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro4[i] = MacroData[i];
                                }
                                break;
                            case 0x04://第五鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro5[i] = MacroData[i];
                                }
                                break;
                            case 0x05://第六鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro6[i] = MacroData[i];
                                }
                                break;
                            case 0x06://第七鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro7[i] = MacroData[i];
                                }
                                break;
                            case 0x07://第八鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro8[i] = MacroData[i];
                                }
                                break;
                        }
                        break;
                    case 0x02:
                        switch (ButtonNum)
                        {
                            case 0x00://第一鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro1[i] = MacroData[i];
                                }
                                break;
                            case 0x01://第二鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro2[i] = MacroData[i];
                                }
                                break;
                            case 0x02://第三鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro3[i] = MacroData[i];
                                }
                                break;
                            case 0x03://第四鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro4[i] = MacroData[i];
                                }
                                break;
                            case 0x04://第五鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro5[i] = MacroData[i];
                                }
                                break;
                            case 0x05://第六鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro6[i] = MacroData[i];
                                }
                                break;
                            case 0x06://第七鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro7[i] = MacroData[i];
                                }
                                break;
                            case 0x07://第八鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro8[i] = MacroData[i];
                                }
                                break;
                        }
                        break;
                    case 0x03:
                        switch (ButtonNum)
                        {
                            case 0x00://第一鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro1[i] = MacroData[i];
                                }
                                break;
                            case 0x01://第二鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro2[i] = MacroData[i];
                                }
                                break;
                            case 0x02://第三鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro3[i] = MacroData[i];
                                }
                                break;
                            case 0x03://第四鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro4[i] = MacroData[i];
                                }
                                break;
                            case 0x04://第五鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro5[i] = MacroData[i];
                                }
                                break;
                            case 0x05://第六鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro6[i] = MacroData[i];
                                }
                                break;
                            case 0x06://第七鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro7[i] = MacroData[i];
                                }
                                break;
                            case 0x07://第八鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro8[i] = MacroData[i];
                                }
                                break;
                        }
                        break;
                    case 0x04:
                        switch (ButtonNum)
                        {
                            case 0x00://第一鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro1[i] = MacroData[i];
                                }
                                break;
                            case 0x01://第二鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro2[i] = MacroData[i];
                                }
                                break;
                            case 0x02://第三鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro3[i] = MacroData[i];
                                }
                                break;
                            case 0x03://第四鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro4[i] = MacroData[i];
                                }
                                break;
                            case 0x04://第五鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro5[i] = MacroData[i];
                                }
                                break;
                            case 0x05://第六鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro6[i] = MacroData[i];
                                }
                                break;
                            case 0x06://第七鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro7[i] = MacroData[i];
                                }
                                break;
                            case 0x07://第八鍵
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro8[i] = MacroData[i];
                                }
                                break;
                        }
                        break;
                }

                // Same 244-byte packet and checksum as OK. The sum covers bytes 4 to 243 only, so
                // the header and the checksum byte itself are not counted.
                byte[] Data = new byte[244];
                Data[0] = 0x04;
                Data[1] = 0x1A;
                Data[2] = MainPage.Define.NowProfile;
                byte CheckSum = 0;
                for (int i = 4; i < 244; i++)
                {
                    Data[i] = MacroData[i - 4];
                }
                for (int i = 4; i < 244; i++)
                {
                    CheckSum += Data[i];
                }
                if(Convert.ToInt16(CheckSum)!=0)
                {
                    CheckSum = Convert.ToByte(( (255 - CheckSum) + 1 ));
                }
                Data[3] = Convert.ToByte(CheckSum);
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0B, (byte)(ButtonNum + MainPage.Define.NowProfile * 8), 0x01 }, MainPage.Define.MouseDevice, 9);
                MainPage.Functions.DelayTime(300);
                MainPage.Functions.HIDSetFeature(Data, MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, 0x080D, 0x04, 0x01, 0x080D, 500);
            }

            // Starting at 4 makes the first device offset 0. Each byte sent moves the baseline
            // forward, so a second Apply sends nothing for it, while OK still sends it because the
            // shared copy was not changed.
            for (int i = 4; this.BProfileData.Length > i; i++)
            {
                if (BProfileData[i] != BProfileRawData[i])
                {
                    BProfileRawData[i] = BProfileData[i];
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)(i - 4), BProfileData[i] }, MainPage.Define.MouseDevice, 9);
                }
            }
            // Same low-nibble message as Cancel, here taken from the edited byte 7 and sent even
            // when no record byte changed.
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x01, Convert.ToByte(String.Format("{0:X2}", BProfileData[7]).Substring(1, 1), 16) }, MainPage.Define.MouseDevice, 9);
            // Only Apply is disabled; OK stays enabled so the applied bytes can still be committed
            // to the shared copy.
            ApplyB.IsEnabled = false;
        }

        /// <summary>
        /// Switches between one shared X/Y slider and separate X and Y sliders, choosing the
        /// direction from the image the label shows. With LinkOFF the shared slider is in use, and
        /// a click shows separate sliders seeded with its value; with LinkON a click goes back to
        /// the shared slider. Apply and OK are enabled even when the image matches neither name.
        /// </summary>
        private void LinkB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The image URI is read back as text to tell the two states apart; the label's
            // background is cast to ImageBrush for this.
            string ImageSource = ((System.Windows.Media.ImageBrush)((Label)sender).Background).ImageSource.ToString();
            
            if(ImageSource.Contains("LinkOFF.png"))
            {
                if (((Label)sender).Name == "LinkB2")
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    // Copying the shared value into both sliders passes through
                    // SenSlider_ValueChanged into the second and third record bytes whenever it
                    // differs from a slider's old value.
                    SenSliderX.Value = SenSlider.Value;
                    SenSliderY.Value = SenSlider.Value;
                }
                MainPage.LabelSet.BackGround((Label)sender, new Uri(@"pack://application:,,,/Resources/VENTUSX/LinkON.png", UriKind.Absolute), Color1);
            }
            else if (ImageSource.Contains("LinkON.png"))
            {
                if (((Label)sender).Name == "LinkB2")
                {
                    SenSliderGrid.Visibility = Visibility.Hidden;
                    SenSlider.Visibility = Visibility.Visible;
                    XY.Visibility = Visibility.Visible;
                    // When this changes SenSlider's value, SenSlider_ValueChanged writes it into
                    // both bytes, so X 8 and Y 12 become 8 and 8 and the Y value is dropped.
                    SenSlider.Value = SenSliderX.Value;
                }
                MainPage.LabelSet.BackGround((Label)sender, new Uri(@"pack://application:,,,/Resources/VENTUSX/LinkOFF.png", UriKind.Absolute), Color1);
            }
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        /// <summary>
        /// Shared by the three sensitivity sliders, which are told apart by Name; each writes its
        /// bytes in the record and moves its value label.
        /// </summary>
        private void SenSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // X, Y and XY are null while InitializeComponent is still building the tree, and
            // slider events raised then skip the update.
            if (X!=null && Y !=null && XY !=null)
            {
                ((Slider)sender).Value = Convert.ToInt32(((Slider)sender).Value);
                // Value has just been rounded to a whole number. That write raises this handler
                // again with the rounded value, which rounds to itself, so the nesting ends after
                // one step. Convert.ToInt32 rounds halves to even, so 2.5 becomes 2.
                if (((Slider)sender).Name == "SenSliderX")
                {
                    // The value label moves 5.8 units per step from a left margin of 11: value 11
                    // gives 11 + 10 * 5.8 = 69. PathDPIValue supplies the shown text and
                    // A95PathDPIValue the stored byte.
                    X.Margin = new Thickness(11 + (((Slider)sender).Value - 1) * 5.8, 4, 0, 0);
                    X.Content =Functions.PathDPIValue (((Slider)sender).Value );
                    BProfileData[28+5*ButtonNum] = Functions.A95PathDPIValue(((Slider)sender).Value);
                }
                else if (((Slider)sender).Name == "SenSliderY")
                {
                    Y.Margin = new Thickness(11 + (((Slider)sender).Value - 1) * 5.8, 33, 0, 0);
                    Y.Content =Functions.PathDPIValue (((Slider)sender).Value);
                    BProfileData[29 + 5 * ButtonNum] = Functions.A95PathDPIValue(((Slider)sender).Value);
                }
                else if (((Slider)sender).Name == "SenSlider")
                {
                    // The shared slider writes the same byte into both positions, which is the
                    // state switchProfile and the Temporary entry treat as linked.
                    XY.Margin = new Thickness(109 + (((Slider)sender).Value - 1) * 5.8, 178, 0, 0);
                    XY.Content =Functions.PathDPIValue (((Slider)sender).Value);
                    BProfileData[28 + 5 * ButtonNum] = Functions.A95PathDPIValue(((Slider)sender).Value);
                    BProfileData[29 + 5 * ButtonNum] = Functions.A95PathDPIValue(((Slider)sender).Value);
                }
            }
            // These run even when the guard skipped the update.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        /// <summary>
        /// Responds to the Function index. Most cases overwrite the whole five-byte record with
        /// that function's fixed bytes and show its panel, while indices 2 and 3 only arrange
        /// panels and leave the record to the sub-lists. Index -1 and anything above 7 do nothing.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (((ComboBox)sender).SelectedIndex)
            {
                case 0:
                    // Index 0 restores the default for the button's position: buttons 0 to 4 get
                    // type 0x01 with bits 0x01 to 0x10, button 5 gets 0x0B, and buttons 6 and 7
                    // get the two type 0x00 scroll records. Example: button 3 writes 0x01, 0x08,
                    // 0, 0, 0. Button 8 has no case and keeps its record, although the panels
                    // still change.
                    switch (ButtonNum)
                    {
                        case 0:
                            BProfileData[27 + 5 * ButtonNum] = 0x01;
                            BProfileData[28 + 5 * ButtonNum] = 0x01;//左鍵
                            BProfileData[29 + 5 * ButtonNum] = 0x00;
                            BProfileData[30 + 5 * ButtonNum] = 0x00;
                            BProfileData[31 + 5 * ButtonNum] = 0x00;
                            break;
                        case 1:
                            BProfileData[27 + 5 * ButtonNum] = 0x01;
                            BProfileData[28 + 5 * ButtonNum] = 0x02;//右鍵
                            BProfileData[29 + 5 * ButtonNum] = 0x00;
                            BProfileData[30 + 5 * ButtonNum] = 0x00;
                            BProfileData[31 + 5 * ButtonNum] = 0x00;
                            break;
                        case 2:
                            BProfileData[27 + 5 * ButtonNum] = 0x01;
                            BProfileData[28 + 5 * ButtonNum] = 0x04;//中鍵
                            BProfileData[29 + 5 * ButtonNum] = 0x00;
                            BProfileData[30 + 5 * ButtonNum] = 0x00;
                            BProfileData[31 + 5 * ButtonNum] = 0x00;
                            break;
                        case 3:
                            BProfileData[27 + 5 * ButtonNum] = 0x01;
                            BProfileData[28 + 5 * ButtonNum] = 0x08;//Back
                            BProfileData[29 + 5 * ButtonNum] = 0x00;
                            BProfileData[30 + 5 * ButtonNum] = 0x00;
                            BProfileData[31 + 5 * ButtonNum] = 0x00;
                            break;
                        case 4:
                            BProfileData[27 + 5 * ButtonNum] = 0x01;
                            BProfileData[28 + 5 * ButtonNum] = 0x10;//Forward
                            BProfileData[29 + 5 * ButtonNum] = 0x00;
                            BProfileData[30 + 5 * ButtonNum] = 0x00;
                            BProfileData[31 + 5 * ButtonNum] = 0x00;
                            break;
                        case 5:
                            BProfileData[27 + 5 * ButtonNum] = 0x0B;
                            BProfileData[28 + 5 * ButtonNum] = 0x00;
                            BProfileData[29 + 5 * ButtonNum] = 0x00;
                            BProfileData[30 + 5 * ButtonNum] = 0x00;
                            BProfileData[31 + 5 * ButtonNum] = 0x00;
                            break;
                        case 6:
                            BProfileData[27 + 5 * ButtonNum] = 0x00;//Scroll Up
                            BProfileData[28 + 5 * ButtonNum] = 0x00;
                            BProfileData[29 + 5 * ButtonNum] = 0x00;
                            BProfileData[30 + 5 * ButtonNum] = 0x00;
                            BProfileData[31 + 5 * ButtonNum] = 0x00;
                            break;
                        case 7:
                            BProfileData[27 + 5 * ButtonNum] = 0x00;//Scroll Down
                            BProfileData[28 + 5 * ButtonNum] = 0x01;
                            BProfileData[29 + 5 * ButtonNum] = 0x00;
                            BProfileData[30 + 5 * ButtonNum] = 0x00;
                            BProfileData[31 + 5 * ButtonNum] = 0x00;
                            break;
                    }
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 1:
                    // ListMacro runs on each selection of index 1, so files added to the folder
                    // show up. The record only marks type 0x06; the macro itself is stored
                    // separately by OK or Apply.
                    ListMacro();
                    BProfileData[27 + 5 * ButtonNum] = 0x06;
                    BProfileData[28 + 5 * ButtonNum] = 0x00;
                    BProfileData[29 + 5 * ButtonNum] = 0x00;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Visible;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 2://單鍵
                    // When neither radio is checked, MRB is chosen so one list is active. Apply
                    // and OK are not touched here, since no record byte changes until an entry is
                    // picked or a key is captured.
                    if (MRB.IsChecked.Value != true)
                    {
                        if (KRB.IsChecked.Value != true)
                        {
                            MRB.IsChecked = true;
                        }
                    }
                    SingleKey.Visibility = Visibility.Visible;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;

                    break;
                case 3:
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    // The SenFunction entry is picked from the current type, and an unmatched type
                    // selects index 1. This case writes no record bytes itself.
                    switch (BProfileData[27 + 5 * ButtonNum])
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
                    // Index 4 marks type 0x0F and shows the Launch panel; the launch target itself
                    // goes to the registry through the browse button, not into the record.
                    BProfileData[27 + 5 * ButtonNum] = 0x0F;
                    BProfileData[28 + 5 * ButtonNum] = 0x00;
                    BProfileData[29 + 5 * ButtonNum] = 0x00;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 5:
                    // Indices 5 and 6 set types 0x0D and 0x0E with zeroed parameters and show no
                    // panel.
                    BProfileData[27 + 5 * ButtonNum] = 0x0D;
                    BProfileData[28 + 5 * ButtonNum] = 0x00;
                    BProfileData[29 + 5 * ButtonNum] = 0x00;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 6:
                    BProfileData[27 + 5 * ButtonNum] = 0x0E;
                    BProfileData[28 + 5 * ButtonNum] = 0x00;
                    BProfileData[29 + 5 * ButtonNum] = 0x00;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 7:
                    BProfileData[27 + 5 * ButtonNum] = 0xFF;//None
                    BProfileData[28 + 5 * ButtonNum] = 0x00;
                    BProfileData[29 + 5 * ButtonNum] = 0x00;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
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
        /// Serves both radios: whichever is checked enables its own controls and disables the
        /// other's. With MRB, Apply and OK follow whether SingleKeyFunction has a selection; with
        /// KRB, they are disabled while AL1 holds text and enabled when it is empty.
        /// </summary>
        private void MRB_Checked(object sender, RoutedEventArgs e)
        {
            if (MRB.IsChecked.Value)
            {
                SingleKeyFunction.IsEnabled=true;
                SingleKeyFunction2.IsEnabled = false;
                CL1.IsEnabled = false;
                AL1.IsEnabled = false;
                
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
            else if (KRB.IsChecked.Value)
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

        /// <summary>
        /// Writes the record for the chosen entry, matched by its English name from
        /// Language.ReturnEnglish, so the comparisons hold in any UI language. The combo is taken
        /// from sender, so one handler can serve several lists, and the names cover the mouse,
        /// media, sensitivity and keyboard presets switchProfile decodes. An unmatched name writes
        /// nothing, and Apply and OK are enabled in every case, index -1 included.
        /// </summary>
        private void SingleKeyFunction_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedIndex > -1)
            {
                string images = MainPage.Language.ReturnEnglish(((ComboBoxItem)((ComboBox)sender).Items[((ComboBox)sender).SelectedIndex]).Content.ToString());
                if (images == "Click")
                {
                    BProfileData[27 + 5 * ButtonNum] = 0x01;
                    BProfileData[28 + 5 * ButtonNum] = 0x01;
                    BProfileData[29 + 5 * ButtonNum] = 0x00;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                }
                else if (images == "Right Button")
                {
                    BProfileData[27 + 5 * ButtonNum] = 0x01;
                    BProfileData[28 + 5 * ButtonNum] = 0x02;
                    BProfileData[29 + 5 * ButtonNum] = 0x00;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                }
                else if (images == "Scroll Button")
                {
                    BProfileData[27 + 5 * ButtonNum] = 0x01;
                    BProfileData[28 + 5 * ButtonNum] = 0x04;
                    BProfileData[29 + 5 * ButtonNum] = 0x00;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                }
                else if (images == "Double Click")
                {
                    // Double Click is the only entry that fills all four parameter bytes;
                    // switchProfile recognises it from the type byte alone.
                    BProfileData[27 + 5 * ButtonNum] = 0x04;
                    BProfileData[28 + 5 * ButtonNum] = 0x01;
                    BProfileData[29 + 5 * ButtonNum] = 0x02;
                    BProfileData[30 + 5 * ButtonNum] = 0x10;
                    BProfileData[31 + 5 * ButtonNum] = 0x10;
                }
                else if (images == "Backward")
                {
                    BProfileData[27 + 5 * ButtonNum] = 0x01;
                    BProfileData[28 + 5 * ButtonNum] = 0x08;
                    BProfileData[29 + 5 * ButtonNum] = 0x00;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                }
                else if (images == "Forward")
                {
                    BProfileData[27 + 5 * ButtonNum] = 0x01;
                    BProfileData[28 + 5 * ButtonNum] = 0x10;
                    BProfileData[29 + 5 * ButtonNum] = 0x00;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                }
                else if (images == "Scroll Up")
                {
                    BProfileData[27 + 5 * ButtonNum] = 0x00;
                    BProfileData[28 + 5 * ButtonNum] = 0x00;
                    BProfileData[29 + 5 * ButtonNum] = 0x00;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                }
                else if (images == "Scroll Down")
                {
                    BProfileData[27 + 5 * ButtonNum] = 0x00;
                    BProfileData[28 + 5 * ButtonNum] = 0x01;
                    BProfileData[29 + 5 * ButtonNum] = 0x00;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                }
                else if (images == "Volume Down")
                {
                    BProfileData[27 + 5 * ButtonNum] = 0x03;
                    BProfileData[28 + 5 * ButtonNum] = 0xEA;
                    BProfileData[29 + 5 * ButtonNum] = 0x00;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                }
                else if (images == "Volume Up")
                {
                    BProfileData[27 + 5 * ButtonNum] = 0x03;
                    BProfileData[28 + 5 * ButtonNum] = 0xE9;
                    BProfileData[29 + 5 * ButtonNum] = 0x00;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                }
                else if (images == "Temporary")
                {
                    // Temporary keeps the existing second and third bytes where it can: equal
                    // bytes mean linked X and Y, so the shared slider is shown, and unequal bytes
                    // show separate sliders. The type byte is written last, so the 0x10 test below
                    // still sees the previous function.
                    if (BProfileData[28 + 5 * ButtonNum] == BProfileData[29 + 5 * ButtonNum])
                    {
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
                                // A shared slider still at 1 takes the stored byte, unless that
                                // byte is 0, in which case both bytes become 1. Example: coming
                                // from Scroll Up, bytes 0 and 0 are equal and zero, so both become
                                // 1. Any exception from the slider conversion also resets both to
                                // 1.
                                if (SenSlider.Value == 1)
                                {
                                    if (BProfileData[28 + 5 * ButtonNum] != 0)
                                    {
                                        SenSlider.Value = Functions.A95PathSliderValue(BProfileData[28 + 5 * ButtonNum]);
                                    }
                                    else
                                    {
                                        BProfileData[28 + 5 * ButtonNum] = 0x01;
                                        BProfileData[29 + 5 * ButtonNum] = 0x01;
                                    }
                                }
                                else
                                {
                                    SenSlider.Value = Functions.A95PathSliderValue(BProfileData[28 + 5 * ButtonNum]);
                                }
                            }
                            catch (SystemException)
                            {
                                BProfileData[28 + 5 * ButtonNum] = 0x01;
                                BProfileData[29 + 5 * ButtonNum] = 0x01;
                            }
                        }
                        catch (SystemException)
                        {
                            BProfileData[28 + 5 * ButtonNum] = 0x01;
                            BProfileData[29 + 5 * ButtonNum] = 0x01;
                        }
                        LabelSet.BackGround(LinkB2, new Uri(@"pack://application:,,,/Resources/VENTUSX/LinkOFF.png", UriKind.Absolute), Color1);
                    }
                    else
                    {
                        // Unequal bytes from an earlier Temporary record are kept as separate X
                        // and Y values. A slider still at 1 forces its byte to 1; otherwise the
                        // slider moves to the stored byte.
                        Level.Visibility = Visibility.Hidden;
                        SenSlider.Visibility = Visibility.Hidden;
                        ENXY.Visibility = Visibility.Visible;
                        LinkB2.Visibility = Visibility.Visible;
                        SenSliderGrid.Visibility = Visibility.Visible;
                        XY.Visibility = Visibility.Hidden;
                        if (BProfileData[27 + 5 * ButtonNum] == 0x10)
                        {
                            try
                            {
                                if (SenSliderX.Value == 1)
                                {
                                    BProfileData[28 + 5 * ButtonNum] = 0x01;
                                }
                                else
                                {
                                    SenSliderX.Value = Functions.A95PathSliderValue(BProfileData[28 + 5 * ButtonNum]);
                                }
                                if (SenSliderY.Value == 1)
                                {
                                    BProfileData[29 + 5 * ButtonNum] = 0x01;
                                }
                                else
                                {
                                    SenSliderY.Value = Functions.A95PathSliderValue(BProfileData[29 + 5 * ButtonNum]);
                                }
                            }
                            catch (SystemException)
                            {
                                BProfileData[28 + 5 * ButtonNum] = 0x01;
                                BProfileData[29 + 5 * ButtonNum] = 0x01;
                            }
                            LabelSet.BackGround(LinkB2, new Uri(@"pack://application:,,,/Resources/VENTUSX/LinkON.png", UriKind.Absolute), Color1);
                        }
                        else
                        {
                            // Unequal bytes left by another function, such as 0x01 and 0x02 from
                            // Right Button, are replaced: both become 1, all sliders go to 1, and
                            // the shared slider is shown with the label 100.
                            BProfileData[28 + 5 * ButtonNum] = 0x01;
                            BProfileData[29 + 5 * ButtonNum] = 0x01;
                            SenSlider.Value = 1;
                            SenSliderX.Value = 1;
                            SenSliderY.Value = 1;
                            SenSliderGrid.Visibility = Visibility.Hidden;
                            XY.Content = (SenSlider.Value * 100);
                            XY.Visibility = Visibility.Visible;
                            SenSlider.Visibility = Visibility.Visible;
                            LabelSet.BackGround(LinkB2, new Uri(@"pack://application:,,,/Resources/VENTUSX/LinkOFF.png", UriKind.Absolute), Color1);
                        }

                        
                    }
                    // Written after the tests above, which needed the previous type; bytes 30 and
                    // 31 are left as they were.
                    BProfileData[27 + 5 * ButtonNum] = 0x10;
                }
                else if (images == "Level up")
                {
                    // Level up, Level down and the two Rotate entries show the Level button, which
                    // opens the level dialog, while On The Fly shows no extra control. Each writes
                    // its own type with zeroed parameter bytes.
                    Level.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    ENXY.Visibility = Visibility.Hidden;
                    LinkB2.Visibility = Visibility.Hidden;
                    SenSliderGrid.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    BProfileData[27 + 5 * ButtonNum] = 0x09;
                    BProfileData[28 + 5 * ButtonNum] = 0x00;
                    BProfileData[29 + 5 * ButtonNum] = 0x00;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                }
                else if (images == "Level down")
                {
                    Level.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    ENXY.Visibility = Visibility.Hidden;
                    LinkB2.Visibility = Visibility.Hidden;
                    SenSliderGrid.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    BProfileData[27 + 5 * ButtonNum] = 0x0A;
                    BProfileData[28 + 5 * ButtonNum] = 0x00;
                    BProfileData[29 + 5 * ButtonNum] = 0x00;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                }
                else if (images == "On The Fly")
                {
                    Level.Visibility = Visibility.Hidden;
                    SenSlider.Visibility = Visibility.Hidden;
                    ENXY.Visibility = Visibility.Hidden;
                    LinkB2.Visibility = Visibility.Hidden;
                    SenSliderGrid.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    BProfileData[27 + 5 * ButtonNum] = 0x15;
                    BProfileData[28 + 5 * ButtonNum] = 0x00;
                    BProfileData[29 + 5 * ButtonNum] = 0x00;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                }
                else if (images == "Rotate [+]")
                {
                    Level.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    ENXY.Visibility = Visibility.Hidden;
                    LinkB2.Visibility = Visibility.Hidden;
                    SenSliderGrid.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    BProfileData[27 + 5 * ButtonNum] = 0x0B;
                    BProfileData[28 + 5 * ButtonNum] = 0x00;
                    BProfileData[29 + 5 * ButtonNum] = 0x00;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                }
                else if (images == "Rotate [-]")
                {
                    Level.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    ENXY.Visibility = Visibility.Hidden;
                    LinkB2.Visibility = Visibility.Hidden;
                    SenSliderGrid.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    BProfileData[27 + 5 * ButtonNum] = 0x0C;
                    BProfileData[28 + 5 * ButtonNum] = 0x00;
                    BProfileData[29 + 5 * ButtonNum] = 0x00;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                }
                else if (images == "Web Browser")
                {
                    // Media entries use type 0x03 with the code in the second byte and a further
                    // value in the third, the same pairs switchProfile reads back into indices 8
                    // to 14.
                    BProfileData[27 + 5 * ButtonNum] = 0x03;
                    BProfileData[28 + 5 * ButtonNum] = 0x23;
                    BProfileData[29 + 5 * ButtonNum] = 0x02;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                }
                else if (images == "Media Player")
                {
                    BProfileData[27 + 5 * ButtonNum] = 0x03;
                    BProfileData[28 + 5 * ButtonNum] = 0x83;
                    BProfileData[29 + 5 * ButtonNum] = 0x01;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                }
                else if (images == "Play/ Pause")
                {
                    BProfileData[27 + 5 * ButtonNum] = 0x03;
                    BProfileData[28 + 5 * ButtonNum] = 0xCD;
                    BProfileData[29 + 5 * ButtonNum] = 0x00;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                }
                else if (images == "Next Track")
                {
                    BProfileData[27 + 5 * ButtonNum] = 0x03;
                    BProfileData[28 + 5 * ButtonNum] = 0xB5;
                    BProfileData[29 + 5 * ButtonNum] = 0x00;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                }
                else if (images == "Prev Track")
                {
                    BProfileData[27 + 5 * ButtonNum] = 0x03;
                    BProfileData[28 + 5 * ButtonNum] = 0xB6;
                    BProfileData[29 + 5 * ButtonNum] = 0x00;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                }
                else if (images == "Right Arrow")
                {
                    // The arrow and refresh entries store only a key code. The later presets add a
                    // modifier bit in the second byte, the same bits WndProc writes for captured
                    // modifiers, for example 0x04, written for L-Alt, in Alt-Tab.
                    BProfileData[27 + 5 * ButtonNum] = 0x02;
                    BProfileData[28 + 5 * ButtonNum] = 0x00;
                    BProfileData[29 + 5 * ButtonNum] = 0x4F;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                }
                else if (images == "Left Arrow")
                {
                    BProfileData[27 + 5 * ButtonNum] = 0x02;
                    BProfileData[28 + 5 * ButtonNum] = 0x00;
                    BProfileData[29 + 5 * ButtonNum] = 0x50;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                }
                else if (images == "Down Arrow")
                {
                    BProfileData[27 + 5 * ButtonNum] = 0x02;
                    BProfileData[28 + 5 * ButtonNum] = 0x00;
                    BProfileData[29 + 5 * ButtonNum] = 0x51;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                }
                else if (images == "Up Arrow")
                {
                    BProfileData[27 + 5 * ButtonNum] = 0x02;
                    BProfileData[28 + 5 * ButtonNum] = 0x00;
                    BProfileData[29 + 5 * ButtonNum] = 0x52;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                }
                else if (images == "Web Browser Home")
                {
                    BProfileData[27 + 5 * ButtonNum] = 0x02;
                    BProfileData[28 + 5 * ButtonNum] = 0x04;
                    BProfileData[29 + 5 * ButtonNum] = 0x4A;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                }
                else if (images == "Web Browser refresh")
                {
                    BProfileData[27 + 5 * ButtonNum] = 0x02;
                    BProfileData[28 + 5 * ButtonNum] = 0x00;
                    BProfileData[29 + 5 * ButtonNum] = 0x3E;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                }
                else if (images == "Copy")
                {
                    BProfileData[27 + 5 * ButtonNum] = 0x02;
                    BProfileData[28 + 5 * ButtonNum] = 0x01;
                    BProfileData[29 + 5 * ButtonNum] = 0x06;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                    // The Copy, Paste, Alt-Tab and Show Desktop presets clear AL1 so a previously
                    // captured key name no longer shows beside them.
                    AL1.Text = "";
                }
                else if (images == "Paste")
                {
                    BProfileData[27 + 5 * ButtonNum] = 0x02;
                    BProfileData[28 + 5 * ButtonNum] = 0x01;
                    BProfileData[29 + 5 * ButtonNum] = 0x19;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                    AL1.Text = "";
                }
                else if (images == "Alt-Tab")
                {
                    BProfileData[27 + 5 * ButtonNum] = 0x02;
                    BProfileData[28 + 5 * ButtonNum] = 0x04;
                    BProfileData[29 + 5 * ButtonNum] = 0x2B;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                    AL1.Text = "";
                }
                else if (images == "Show Desktop")
                {
                    BProfileData[27 + 5 * ButtonNum] = 0x02;
                    BProfileData[28 + 5 * ButtonNum] = 0x08;
                    BProfileData[29 + 5 * ButtonNum] = 0x07;
                    BProfileData[30 + 5 * ButtonNum] = 0x00;
                    BProfileData[31 + 5 * ButtonNum] = 0x00;
                    AL1.Text = "";
                }
            }
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        /// <summary>
        /// Marks the press handled so it does not reach the window's mouse handlers.
        /// </summary>
        private void Level_Copy_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Hovering swaps the browse label to its ON image, and leaving swaps it back to OFF.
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
        /// Lets the user pick a link file and writes its path and name, indices 0 and 1 of the
        /// result, to the registry at once, under the value names Cancel restores from LaunchApp.
        /// </summary>
        private void Level_Copy_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            string[] Files = MainPage.WinFormControls.SelectLinkFile(false);

            RegistryKey key = Registry.CurrentUser;
            key = key.OpenSubKey("Software", true);
            key = key.CreateSubKey("PelbeRex");

            key = Registry.CurrentUser;
            key = key.OpenSubKey("Software", true);
            key = key.OpenSubKey("PelbeRex", true);
            key = key.CreateSubKey("GAMING MOUSE");

            key = Registry.CurrentUser;
            key = key.OpenSubKey("Software", true);
            key = key.OpenSubKey("PelbeRex", true);
            key = key.OpenSubKey("GAMING MOUSE", true);
            key = key.CreateSubKey("VENTUSX");

            key = Registry.CurrentUser;
            key = key.OpenSubKey("Software", true);
            key = key.OpenSubKey("PelbeRex", true);
            key = key.OpenSubKey("GAMING MOUSE", true);
            key = key.OpenSubKey("VENTUSX", true);
            key.SetValue("Profile" + MainPage.Define.NowProfile + "Button" + ButtonNum + "App", Files[0]);
            key.SetValue("Profile" + MainPage.Define.NowProfile + "Button" + ButtonNum + "AppName", Files[1]);

            // The registry write is already done; Apply and OK do not touch it, and only Cancel
            // puts the earlier values back.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
            
        }

        private void Level_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // LevelSetting receives the baseline copy, not the working copy. When it reports true,
            // both copies are reloaded from the shared EEPROM copy from index 4 on, which drops
            // edits not yet applied in this dialog. On Cancel it has sent the shared copy back to
            // the device, so only the baseline takes it, and Apply sends the edits kept here.
            LevelSet = new LevelSetting(BProfileRawData);
            // ShowDialog blocks until the level dialog closes; the field keeps it reachable by
            // Window_Activated and Window_Closing meanwhile.
            LevelSet.ShowDialog();
            if ((bool)LevelSet.DialogResult)
            {
                for (int i = 4; BProfileData.Length > i; i++)
                {
                    BProfileRawData[i] = EEPROM.EEPROMAddress.ProfileData[i];
                    BProfileData[i] = EEPROM.EEPROMAddress.ProfileData[i];
                }
            }
            else
            {
                for (int i = 4; BProfileData.Length > i; i++)
                {
                    BProfileRawData[i] = EEPROM.EEPROMAddress.ProfileData[i];
                }
            }
            // initData allocates new arrays and copies from the one passed in, so passing
            // BProfileData itself is fine. Its selection handlers rebuild the panels for the
            // reloaded record. The baseline set above is kept.
            byte[] RawData = BProfileRawData;
            initData(BProfileData);
            BProfileRawData = RawData;
            // Both buttons are enabled after either outcome, since the working copy may now differ
            // from the baseline.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        /// <summary>
        /// Turns the repeat choice into MacroData bytes 0 and 1. Apply and OK are enabled first,
        /// and only index -1, which MAssign_SelectionChanged sets after every macro pick, turns
        /// them off again.
        /// </summary>
        private void MRepeat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
            switch (MRepeat.SelectedIndex)
            {
                case 0:
                    MacroData[0] = 0x05;//單次
                    MacroData[1] = 0x00;
                    break;
                case 1:
                    // The count dialog opens only while this window is active, so an index set
                    // from code before the window is shown writes nothing. Confirming stores
                    // RepeatCount minus one with mode 0x0C, so a count of 5 gives 0x04. Closing it
                    // any other way selects index 0, which re-enters this handler and writes 0x05
                    // and 0.
                    if (this.IsActive == true)
                    {
                        MacroWindow = new MacroCount();
                        MacroWindow.ShowDialog();
                        if ((bool)MacroWindow.DialogResult)
                        {
                            MacroData[1] = (byte)(MainPage.Define.RepeatCount-1);
                            MacroData[0] = 0x0C;
                        }
                        else
                        {
                            MRepeat.SelectedIndex = 0;
                        }
                    }
                    break;
                case 2:
                    MacroData[1] = 0x00;
                    MacroData[0] = 0x07;//連續
                    break;
                case 3:
                    MacroData[0] = 0x04;//已按下
                    MacroData[1] = 0x00;
                    break;
                case -1:
                    ApplyB.IsEnabled = false;
                    OKB.IsEnabled = false;
                    break;
            }
        }

        private void MAssign_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(MAssign.SelectedIndex>-1)
            {
                // The path is rebuilt from ToolTip, the full relative name without .mac that
                // ListMacro set. The file replaces MacroData whole, so MacroData takes the file's
                // length, and the send path copies its first 240 bytes.
                MacroData=System.IO.File.ReadAllBytes(MacroFolder+((ComboBoxItem)MAssign.Items[MAssign.SelectedIndex]).ToolTip+".mac");
                // MRepeat is enabled and cleared after every pick, so a repeat mode must be chosen
                // again; its bytes are then written over the fresh file data, and until then the
                // -1 keeps Apply and OK disabled.
                MRepeat.IsEnabled = true;
                MRepeat.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Swallows typing in AL1, whose text is set only by key capture in WndProc and cleared by
        /// switchProfile and the preset entries.
        /// </summary>
        private void AL1_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled=true;
        }
    }
}
