/*
 * Edits how one button in the current profile is assigned, working on a byte image of the device's
 * profile storage. initData copies the incoming image into a working copy (BProfileData) and a
 * snapshot (BProfileRawData), and switchProfile sets the controls from the button's five-byte
 * slot. The selection handlers and the raw-input hook write new values into that slot. Apply, OK
 * and Cancel compare the working copy, the snapshot and the EEPROM mirror, and send each differing
 * byte to the mouse as a feature report. The launch-application choice is kept in the current
 * user's registry, and macro files are read from MacroFolder into the macro area.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Controls;

namespace PritaTix.WindowControl.L10MAIR
{
    /// <summary>
    /// ButtonAssBackGround.xaml 的互動邏輯
    /// </summary>
    public partial class ButtonAssBackGround : System.Windows.Window
    {
        /// <summary>
        /// Working copy of the whole profile image, the same length as the array given to initData.
        /// Every handler edits this array, and the slot for this button starts at 100 + 5 *
        /// ButtonNum + 256 * NowProfile. Example: profile 1, button 2 gives 100 + 10 + 256 = 366,
        /// so the slot is bytes 366 to 370.
        /// </summary>
        private byte[] BProfileData;
        /// <summary>
        /// Snapshot taken at load. Apply uses it to find bytes changed since the last apply, and
        /// OK and Cancel to find bytes Apply left different on the device.
        /// </summary>
        private byte[] BProfileRawData;

        /// <summary>
        /// Index of the button being edited. It picks both the five-byte slot in the profile block
        /// and the 256-byte macro slot, and it forms part of the registry value names.
        /// </summary>
        private int ButtonNum;

        /// <summary>
        /// Passes every child of the root grid MainG to MainPage.Functions.PathUIString. The
        /// constructor calls it right after InitializeComponent, before any data is loaded.
        /// </summary>
        private void PathUIString()
        {
            MainPage.Functions.PathUIString(MainG.Children);
        }

        /// <summary>
        /// Child dialogs: LevelSet is opened by Level_MouseLeftButtonUp and MacroWindow by
        /// MRepeat_SelectionChanged. Both are shown modally with this window as owner.
        /// </summary>
        private System.Windows.Window LevelSet, MacroWindow;

        /// <summary>
        /// White brush passed as the third argument to every LabelSet.BackGround call when a
        /// label's image is swapped.
        /// </summary>
        private readonly System.Windows.Media.SolidColorBrush Color1 = new System.Windows.Media.SolidColorBrush(
            System.Windows.Media.Color.FromRgb(255, 255, 255));

        /// <summary>
        /// Last mouse position relative to this window, refreshed by Window_MouseMove and read by
        /// Window_MouseLeftButtonDown to decide whether a press may drag the window.
        /// </summary>
        private System.Windows.Point WindowMouseXY = new System.Windows.Point(0, 0);

        /// <summary>
        /// Last key captured by RecordMacro in WndProc. Its Button text goes to AL1 and picks the
        /// bytes written into the slot.
        /// </summary>
        private MainPage.Macro.Macrox KeyData = new MainPage.Macro.Macrox();

        /// <summary>
        /// Text given to the constructor. When the slot holds a macro, switchProfile selects the
        /// MAssign item whose Content equals this text.
        /// </summary>
        private string functionText = "";

        /// <summary>
        /// Two strings: index 0 is stored under the "App" registry value and index 1 under
        /// "AppName". switchProfile fills this from RunApp, and Cancel writes it back so the
        /// registry returns to its state at load.
        /// </summary>
        private string[] LaunchApp = {"", ""};

        /// <summary>
        /// Macro bytes sent by WriteMacro. MRepeat_SelectionChanged sets bytes 0 and 1, and
        /// MAssign_SelectionChanged replaces the whole array with a file's bytes, so the array
        /// length varies with the file.
        /// </summary>
        private byte[] MacroData = new byte[292];

        /// <summary>
        /// The order matters here. The controls must exist before switchProfile sets them, and
        /// ButtonNum and functionText must be set before initData, because switchProfile reads
        /// both.
        /// </summary>
        public ButtonAssBackGround(byte[] Data, int Num, string Text)
        {
            this.InitializeComponent();
            PathUIString();
            ButtonNum = Num;
            functionText = Text;
            initData(Data);
        }

        /// <summary>
        /// Fills the macro combo box with one item per .mac file under MacroFolder. Each item keeps
        /// the file's name relative to MacroFolder, without the extension, in its ToolTip.
        /// MAssign_SelectionChanged uses that tooltip to rebuild the path, so it must stay
        /// unshortened.
        /// </summary>
        private void ListMacro()
        {
            MAssign.Items.Clear();

            // Files in subfolders are included, so a relative name can contain folder separators,
            // for example "Games\Fire" for MacroFolder + "Games\Fire.mac".
            var MacroFiles = System.IO.Directory.GetFiles(MainPage.Define.MacroFolder, "*.mac", System.IO.SearchOption.AllDirectories);

            for (var i = 0; MacroFiles.Length > i; ++i)
            {
                System.Windows.Controls.ComboBoxItem newItem = new System.Windows.Controls.ComboBoxItem();
                newItem.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                newItem.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                newItem.Width = 210;
                newItem.Height = 25;
                newItem.MaxWidth = 210;
                newItem.MinHeight = 25;
                newItem.MaxWidth = 210;
                newItem.MinHeight = 25;
                newItem.Style = (Style)TryFindResource("TtComboBoxItemII");
                newItem.FontSize = 14;
                // Doubled backslashes are collapsed before the folder prefix is removed, so the
                // prefix matches. The shown text is then passed to SmallerString with 28, while
                // the tooltip on the next line keeps the whole name.
                newItem.Content = MainPage.Functions.SmallerString(MacroFiles[i].Replace("\\\\", "\\").Replace(MainPage.Define.MacroFolder, "").Replace(".mac", ""), 28);
                newItem.ToolTip = MacroFiles[i].Replace("\\\\", "\\").Replace(MainPage.Define.MacroFolder, "").Replace(".mac", "");
                MAssign.Items.Add(newItem);
            }
        }

        /// <summary>
        /// Sets the controls from the button's current slot. The first byte picks the function
        /// group, and the remaining bytes pick the entry within that group. Each case reverses the
        /// byte patterns that SingleKeyFunction_SelectionChanged, ComboBox_SelectionChanged and
        /// WndProc write, so a change to one side must be mirrored on the other. The combos and the
        /// key labels are cleared first, so no value from an earlier load stays behind.
        /// </summary>
        private void switchProfile()
        {
            Function.SelectedIndex = -1;
            SenFunction.SelectedIndex = -1;
            SingleKeyFunction.SelectedIndex = -1;
            CL1.Content = "";
            AL1.Text = "";
            // First byte of the slot, the function type. Example: profile 0, button 3 reads index
            // 100 + 15 = 115.
            var bprofileData = BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile];

            switch (bprofileData)
            {
                // Type 0 with second byte 0 or 1 matches the patterns "Scroll Up" (00 00) and
                // "Scroll Down" (00 01) write. These show as single-key entries 6 and 7.
                case 0x00:
                    bprofileData = BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile];
                    switch (bprofileData)
                    {
                        case 0x00:
                            SingleKeyFunction.SelectedIndex = 6;
                            break;
                        case 0x01:
                            SingleKeyFunction.SelectedIndex = 7;
                            break;
                    }
                    MRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    break;
                // Type 1 carries one mouse-button bit in the second byte. The values 0x01, 0x02,
                // 0x04, 0x08 and 0x10 match Click, Right Button, Scroll Button, Backward and
                // Forward, at list positions 0, 1, 2, 4 and 5. Any other bit pattern leaves the
                // entry unselected.
                case 0x01:
                    bprofileData = BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile];
                    switch (bprofileData)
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
                        case 0x03:
                            break;
                    }
                    MRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    break;
                // Type 2 is a keyboard assignment. Byte 102 holds the key code and byte 101 the
                // modifier bits. The presets are tested first, in the same patterns
                // SingleKeyFunction_SelectionChanged writes. For example, Copy is 02 01 06 and
                // selects SingleKeyFunction2 index 6. Some presets also need the modifier byte to
                // match.
                case 0x02:
                    KRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    // The four arrow keys and refresh are single keys with no modifier, so they
                    // are matched on byte 102 alone.
                    if(BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 0x4F)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 0;
                    }
                    else if (BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 0x50)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 1;
                    }
                    else if (BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 0x51)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 2;
                    }
                    else if (BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 0x52)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 3;
                    }
                    else if (BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 0x3E)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 5;
                    }
                    else if (BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 0x4A && BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 0x04)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 4;
                    }
                    else if (BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 0x06 && BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 0x01)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 6;
                    }
                    else if (BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 0x19 && BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 0x01)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 7;
                    }
                    else if (BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 0x2B && BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 0x04)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 8;
                    }
                    else if (BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 0x07 && BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 0x08)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 9;
                    }
                    else
                    {
                        // No preset matched, so a recorded key is shown in CL1. With no modifier
                        // the key code itself is looked up. When a modifier bit is set, the label
                        // shows that modifier instead: the bits 0x01 to 0x80 map to lookup codes
                        // 0x70 to 0x77. Example: R-Ctrl, stored as 02 10 00 by WndProc, reads 0x10
                        // here and shows GetKeyData(0x74).
                        bprofileData = BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile];
                        switch (bprofileData)
                        {
                            case 0x00:
                                var keyDatax = MainPage.Macro.GetKeyData(BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile]);
                                CL1.Content = keyDatax[0];
                                break;
                            case 0x01:
                                keyDatax = MainPage.Macro.GetKeyData(0x70);
                                CL1.Content = keyDatax[0];
                                break;
                            case 0x02:
                                keyDatax = MainPage.Macro.GetKeyData(0x71);
                                CL1.Content = keyDatax[0];
                                break;
                            case 0x04:
                                keyDatax = MainPage.Macro.GetKeyData(0x72);
                                CL1.Content = keyDatax[0];
                                break;
                            case 0x08:
                                keyDatax = MainPage.Macro.GetKeyData(0x73);
                                CL1.Content = keyDatax[0];
                                break;
                            case 0x10:
                                keyDatax = MainPage.Macro.GetKeyData(0x74);
                                CL1.Content = keyDatax[0];
                                break;
                            case 0x20:
                                keyDatax = MainPage.Macro.GetKeyData(0x75);
                                CL1.Content = keyDatax[0];
                                break;
                            case 0x40:
                                keyDatax = MainPage.Macro.GetKeyData(0x76);
                                CL1.Content = keyDatax[0];
                                break;
                            case 0x80:
                                keyDatax = MainPage.Macro.GetKeyData(0x77);
                                CL1.Content = keyDatax[0];
                                break;
                        }
                    }
                    break;
                // Type 3 holds a code split over two bytes. Byte 102 is read first to pick the
                // group, and byte 101 then picks the entry. Example: Media Player is stored as 03
                // 83 01, so byte 102 = 1 and byte 101 = 0x83 select entry 11.
                case 0x03:
                    bprofileData = BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile];
                    switch (bprofileData)
                    {
                        case 0x00:
                            bprofileData = BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile];
                            switch (bprofileData)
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
                            bprofileData = BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile];
                            if (bprofileData == 0x83)
                            {
                                SingleKeyFunction.SelectedIndex = 11;
                            }
                            break;
                        case 0x02:
                            bprofileData = BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile];
                            if (bprofileData == 0x23)
                            {
                                SingleKeyFunction.SelectedIndex = 10;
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
                // Type 4 has one meaning only, the Double Click pattern 04 01 02 10 10, so the
                // other bytes are not examined.
                case 0x04:
                    MRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    SingleKeyFunction.SelectedIndex = 3;
                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    break;
                // Type 6 is a macro. The item is found by comparing the Content of each MAssign
                // item with functionText, so the search finds something only if the list already
                // holds that item. If no item matches, the selection is left as it was.
                case 0x06:
                    Function.SelectedIndex = 1;
                    Cursor = System.Windows.Input.Cursors.Wait;
                    for (var i = 0; MAssign.Items.Count > i; ++i)
                    {
                        if (((System.Windows.Controls.ComboBoxItem) MAssign.Items[i]).Content.ToString() != functionText)
                        {
                            continue;
                        }
                        MAssign.SelectedIndex = i;
                        break;
                    }

                    // The repeat mode is read from the first byte of this button's macro slot in
                    // the EEPROM mirror, not from the working copy. The values reverse what
                    // MRepeat_SelectionChanged writes: 5 is index 0, 12 (0x0C) is index 1, 7 is
                    // index 2 and 4 is index 3. Any other value falls back to index 0.
                    bprofileData = EEPROM.EEPROMAddress.ProfileData[1280 + 256 * (12 * MainPage.Define.NowProfile + ButtonNum)];
                    switch (bprofileData)
                    {
                        case 0x04:
                            MRepeat.SelectedIndex = 3;
                            break;
                        case 0x05:
                            MRepeat.SelectedIndex = 0;
                            break;
                        case 0x07:
                            MRepeat.SelectedIndex = 2;
                            break;
                        case 0x0C:
                            MRepeat.SelectedIndex = 1;
                            break;
                        default:
                            MRepeat.SelectedIndex = 0;
                            break;
                    }
                    Cursor = null;
                    break;
                // Types 0x09, 0x0A, 0x15, 0x0B, 0x0C and 0x10 are the sensitivity group. They map
                // to SenFunction entries 1, 2, 3, 4, 5 and 0, the reverse of the bytes written for
                // Level up, Level down, On The Fly, Rotate [+], Rotate [-] and Temporary.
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
                // Types 0x0D, 0x0E and 0x0F are the values ComboBox_SelectionChanged writes for
                // function entries 5, 6 and 4. This case shows no sub-panel for them.
                case 0x0D:
                    Function.SelectedIndex = 5;
                    break;
                case 0x0E:
                    Function.SelectedIndex = 6;
                    break;
                case 0x0F:
                    Function.SelectedIndex = 4;
                    break;
                // Any other type, including the 0xFF written by function entry 7, selects the last
                // function entry.
                default:
                    Function.SelectedIndex = 7;
                    break;
            }
            // The current launch-application pair is captured here on every load, so Cancel can
            // restore the registry values that were present at the last load.
            LaunchApp = MainPage.Functions.RunApp(MainPage.Define.NowProfile, ButtonNum, false, MainPage.Define.ModelName);
        }

        /// <summary>
        /// Copies the array element by element into two new arrays. Later edits therefore never
        /// touch the caller's array, which may be the EEPROM mirror itself. Every call resets both
        /// the working copy and the Apply snapshot to the given data.
        /// </summary>
        private void initData(byte[] Data)
        {
            BProfileData = new byte[Data.Length];
            BProfileRawData = new byte[Data.Length];
            for (var i = 0; Data.Length > i; ++i)
            {
                BProfileData[i] = Data[i];
                BProfileRawData[i] = Data[i];
            }
            // The controls are refreshed only after both copies are filled, because switchProfile
            // reads BProfileData.
            switchProfile();
        }

        /// <summary>
        /// Hook added in Window_Loaded, which sees every message sent to this window. Only message
        /// 0xFF is handled. Two wParam values are commands from elsewhere in the program, and any
        /// other value is handled as raw input from a device. The hook never sets handled, so each
        /// message also reaches WPF's normal processing.
        /// </summary>
        private System.IntPtr WndProc(System.IntPtr hwnd, int Msg, System.IntPtr wParam, System.IntPtr lParam, ref bool handled)
        {
            if (Msg == 0xFF)
            {
                switch ((int)wParam)
                {
                    // Reloads from the EEPROM mirror, which discards unsaved edits in this window.
                    // The same message is then passed on to the first owned window, so an open
                    // child dialog gets it too.
                    case 0xA203:
                        Cursor = Cursors.Wait;
                        initData(EEPROM.EEPROMAddress.ProfileData);
                        Cursor = null;
                        if (OwnedWindows.Count > 0)
                        {
                            MainPage.NativeMethods.PostMessage(new WindowInteropHelper(OwnedWindows[0]).Handle, 0xFF, wParam, lParam);
                        }
                        return System.IntPtr.Zero;
                    // This command needs no work here and is only passed on to the first owned
                    // window, if one is open.
                    case 0xA303:
                        if (OwnedWindows.Count > 0)
                        {
                            MainPage.NativeMethods.PostMessage(new WindowInteropHelper(OwnedWindows[0]).Handle, 0xFF, wParam, lParam);
                        }
                        return System.IntPtr.Zero;
                }
                // The raw-input data comes from the handle in lParam. Entry 0, field 2 is the
                // device handle and field 1 is the value tested below.
                System.Collections.ArrayList[] rawDatax = MainPage.Functions.GetRawData(lParam);
                var deviceNameLength = (uint) 0;
                // The first call passes no buffer and only fills deviceNameLength with the size.
                // The second call then fills a buffer of that size. The buffer is freed as soon as
                // the string has been copied out.
                MainPage.RawHIDInput.GetRawInputDeviceInfo(((System.IntPtr) rawDatax[0][2]), 0x20000007u, System.IntPtr.Zero, ref deviceNameLength);
                var deviceName = Marshal.AllocHGlobal((int) deviceNameLength);
                MainPage.RawHIDInput.GetRawInputDeviceInfo(((System.IntPtr) rawDatax[0][2]), 0x20000007u, deviceName, ref deviceNameLength);
                var deviceNameString = Marshal.PtrToStringAnsi(deviceName);
                Marshal.FreeHGlobal(deviceName);
                deviceNameString.ToUpper();
                // A key is recorded only when all three checks pass: the value is 1, the Key radio
                // is checked, and AL1 has keyboard focus. Raw input from other sources, or while
                // another control has focus, is ignored.
                if (Convert.ToInt32(rawDatax[0][1]) == 1)
                {
                    if (KRB.IsChecked.Value && AL1.IsKeyboardFocused)
                    {
                        SingleKeyFunction2.SelectedIndex = -1;
                        // The preset list is cleared so that the recorded key, not a preset,
                        // defines the slot.
                        MainPage.Macro.initKeyDatax();
                        KeyData = MainPage.Macro.RecordMacro(hwnd, Msg, wParam, lParam);
                        if (KeyData.Action == MainPage.Language.S75)
                        {
                            AL1.Text = KeyData.Button;
                            // Each modifier key gets its own bit in byte 101 and leaves byte 102
                            // zero. L-Ctrl through R-Win are 0x01, 0x02, 0x04, 0x08, 0x10, 0x20,
                            // 0x40 and 0x80, and switchProfile reads these same bits back. Any
                            // other key leaves byte 101 zero and writes its scan code into byte
                            // 102.
                            switch (KeyData.Button)
                            {
                                case "L-Ctrl":
                                    BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                                    BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                                    BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                                    BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                                    BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                                    break;
                                case "L-Shift":
                                    BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                                    BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                                    BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                                    BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                                    BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                                    break;
                                case "L-Alt":
                                    BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                                    BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x04;
                                    BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                                    BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                                    BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                                    break;
                                case "L-Win":
                                    BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                                    BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x08;
                                    BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                                    BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                                    BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                                    break;
                                case "R-Ctrl":
                                    BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                                    BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x10;
                                    BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                                    BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                                    BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                                    break;
                                case "R-Shift":
                                    BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                                    BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x20;
                                    BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                                    BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                                    BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                                    break;
                                case "R-Alt":
                                    BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                                    BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x40;
                                    BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                                    BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                                    BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                                    break;
                                case "R-Win":
                                    BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                                    BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x80;
                                    BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                                    BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                                    BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                                    break;
                                default:
                                    BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                                    BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                                    // GetKeyScanCode turns the recorded button name and action
                                    // into the code byte. switchProfile later shows it again
                                    // through GetKeyData.
                                    BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = MainPage.Macro.GetKeyScanCode(KeyData.Button, KeyData.Action);
                                    BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                                    BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                                    break;
                            }
                            // Apply and OK are enabled only after a key has been written, so a
                            // press that was not recorded leaves them as they were.
                            ApplyB.IsEnabled = true;
                            OKB.IsEnabled = true;
                        }
                    }
                }
            }
            return System.IntPtr.Zero;
        }

        /// <summary>
        /// Runs once the window has a handle. WndProc is attached to that handle, and the same
        /// handle is passed to RegRawInput2. Apply and OK start disabled and are enabled by the
        /// first edit.
        /// </summary>
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            var source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            source.AddHook(WndProc);

            MainPage.Functions.RegRawInput2(new WindowInteropHelper(this).Handle);
            ApplyB.IsEnabled = false;
            OKB.IsEnabled = false;
        }

        /// <summary>
        /// The window is dragged only when the press lands in the top strip, where x is below 545
        /// and y below 33. DragMove throws InvalidOperationException when the left button is no
        /// longer down, and that exception is swallowed here.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (WindowMouseXY.X < 545 && WindowMouseXY.Y < 33)
                {
                    DragMove();
                }
            }
            catch (System.InvalidOperationException) { }
        }

        /// <summary>
        /// The position is cached on every move because the drag check reads it, not the press
        /// event's own position.
        /// </summary>
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            WindowMouseXY = Mouse.GetPosition(this);
        }

        /// <summary>
        /// Swaps the label's background image when the pointer enters. ApplyB_MouseLeave swaps it
        /// back, and the same pair of handlers is used for each label that shares the hover images.
        /// </summary>
        private void ApplyB_MouseEnter(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", System.UriKind.Absolute), Color1);
        }

        private void ApplyB_MouseLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", System.UriKind.Absolute), Color1);
        }

        /// <summary>
        /// Marks the press as handled so it does not bubble up to the window's own mouse handlers,
        /// such as the drag handler.
        /// </summary>
        private void ApplyB_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Runs when Cancel is released. It restores the device from the mirror, writes the
        /// load-time launch application back to the registry, sends one more report, and closes the
        /// dialog with a false result.
        /// </summary>
        private void CancelB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Cancel compares the whole buffer with the EEPROM mirror: every profile and the macro
            // area. It resends each byte that differs in the working copy or in BProfileRawData.
            // Apply updates only BProfileRawData and never the mirror, so bytes sent by Apply are
            // rolled back here as well, even when the working copy was changed back.
            for (var i = 0; BProfileData.Length > i; ++i)
            {
                if (BProfileData[i] != EEPROM.EEPROMAddress.ProfileData[i] || BProfileRawData[i] != EEPROM.EEPROMAddress.ProfileData[i])
                {
                    BProfileData[i] = EEPROM.EEPROMAddress.ProfileData[i];
                    MainPage.Functions.SetFeature(new byte[] {0x00, 0xC4, 0x0F, 0x00, (byte) i, BProfileData[i]}, MainPage.Define.MouseDevice, 9u);
                }
            }
            // Each level of the registry path is created if it is missing, and the chain then
            // opens it again for writing. The final key is the subkey named by ModelName, and it
            // holds one pair of values per profile and button. Example: profile 1, button 3 writes
            // "Profile1Button3App" and "Profile1Button3AppName".
            var registryKey = Microsoft.Win32.Registry.CurrentUser;
            registryKey = registryKey.OpenSubKey("Software", true);
            registryKey = registryKey.CreateSubKey("PelbeRex");
            registryKey = Microsoft.Win32.Registry.CurrentUser;
            registryKey = registryKey.OpenSubKey("Software", true);
            registryKey = registryKey.OpenSubKey("PelbeRex", true);
            registryKey = registryKey.CreateSubKey("GAMING MOUSE");
            registryKey = Microsoft.Win32.Registry.CurrentUser;
            registryKey = registryKey.OpenSubKey("Software", true);
            registryKey = registryKey.OpenSubKey("PelbeRex", true);
            registryKey = registryKey.OpenSubKey("GAMING MOUSE", true);
            registryKey = registryKey.CreateSubKey(MainPage.Define.ModelName);
            registryKey = Microsoft.Win32.Registry.CurrentUser;
            registryKey = registryKey.OpenSubKey("Software", true);
            registryKey = registryKey.OpenSubKey("PelbeRex", true);
            registryKey = registryKey.OpenSubKey("GAMING MOUSE", true);
            registryKey = registryKey.OpenSubKey(MainPage.Define.ModelName, true);
            registryKey.SetValue("Profile" + MainPage.Define.NowProfile + "Button" + ButtonNum + "App", LaunchApp[0]);
            registryKey.SetValue("Profile" + MainPage.Define.NowProfile + "Button" + ButtonNum + "AppName", LaunchApp[1]);
            // Only the low hex digit of byte 5 is sent. The byte is formatted as two hex digits
            // and the second one is parsed back. Example: 0x3A formats as "3A", keeps "A" and
            // sends 10.
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x01, Convert.ToByte(String.Format("{0:X2}", BProfileData[5]).Substring(1, 1), 16) }, MainPage.Define.MouseDevice, 9u);
            // Setting DialogResult closes this window, because it is shown with ShowDialog.
            DialogResult = false;
        }

        /// <summary>
        /// Writes the selected macro file to the macro area when the function list is on entry 1,
        /// the macro entry. It returns false, and sends nothing, when no file or no repeat mode is
        /// chosen. OK and Apply then stop before sending any slot byte. In every other case it
        /// sends the final five-byte report and returns true.
        /// </summary>
        private bool WriteMacro()
        {
            if (Function.SelectedIndex == 1)
            {
                if (MAssign.SelectedIndex == -1)
                {
                    return false;
                }

                if (MRepeat.SelectedIndex == -1)
                {
                    return false;
                }

                // Each byte goes to four places: the working copy, the Apply snapshot, the EEPROM
                // mirror and the device. The device address is 8192 plus the same slot offset,
                // sent low byte first. Example: profile 0, button 1, i = 0 gives 8448, sent as
                // 0x00, 0x21. The
                // number of bytes comes from MacroData, which is the macro file's length.
                for (var i = 0; MacroData.Length > i; ++i)
                {
                    BProfileData[1280 + 256 * (12 * MainPage.Define.NowProfile + ButtonNum) + i] = MacroData[i];
                    BProfileRawData[1280 + 256 * (12 * MainPage.Define.NowProfile + ButtonNum) + i] = MacroData[i];
                    EEPROM.EEPROMAddress.ProfileData[1280 + 256 * (12 * MainPage.Define.NowProfile + ButtonNum) + i] = BProfileData[1280 + 256 * (12 * MainPage.Define.NowProfile + ButtonNum) + i];
                    MainPage.Functions.SetFeature(new[] { (byte)0x00, (byte)0xDE, (byte)((8192 + 256 * (12 * MainPage.Define.NowProfile + ButtonNum) + i) % 256), (byte)((8192 + 256 * (12 * MainPage.Define.NowProfile + ButtonNum) + i) / 256), MacroData[i] }, MainPage.Define.MouseDevice, 9u);
                }
            }
            // This report is sent on every successful call, even when the function is not a macro.
            // Both OK and Apply therefore send it before their own slot bytes.
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x02, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9u);
            return true;
        }

        /// <summary>
        /// Runs when OK is released. It writes the macro first, then sends each byte from 14 to 255
        /// of the current profile block that differs from the mirror or from the Apply snapshot,
        /// updates the mirror, and closes the dialog with a true result.
        /// </summary>
        private void OKB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // A failed macro check leaves the window open and sends no profile byte, so the user
            // can still pick the missing file or repeat mode.
            if (!WriteMacro())
            {
                Mouse.OverrideCursor = Cursors.Arrow;
                return;
            }
            // Only bytes 14 to 255 of the current profile are compared. The first 14 bytes of the
            // block and the other profiles are never sent from here.
            for (var i = 14; 0x100 > i; ++i)
            {
                // A byte is skipped only when it equals both the mirror and the snapshot. Example:
                // Apply sent a new value X, so snapshot = working = X while the mirror still holds
                // the old value. OK still counts it as changed, sends X again and writes X into
                // the mirror.
                if (BProfileData[i + 256 * MainPage.Define.NowProfile] == EEPROM.EEPROMAddress.ProfileData[i + 256 * MainPage.Define.NowProfile] && BProfileRawData[i + 256 * MainPage.Define.NowProfile] == BProfileData[i + 256 * MainPage.Define.NowProfile])
                {
                    continue;
                }
                EEPROM.EEPROMAddress.ProfileData[i + 256 * MainPage.Define.NowProfile] = BProfileData[i + 256 * MainPage.Define.NowProfile];
                MainPage.Functions.SetFeature(new byte[] {0x00, 0xC4, 0x0F, 0x00, (byte) i, BProfileData[i + 256 * MainPage.Define.NowProfile]}, MainPage.Define.MouseDevice, 9u);
            }
            Mouse.OverrideCursor = Cursors.Arrow;
            DialogResult = true;
        }

        /// <summary>
        /// Runs when Apply is released. It sends the macro and any slot bytes changed since the
        /// last Apply, without closing the window and without touching the mirror. OK or Cancel
        /// decides later whether those values are kept.
        /// </summary>
        private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            if (!WriteMacro())
            {
                Mouse.OverrideCursor = Cursors.Arrow;
                return;
            }
            for (var i = 14; 0x100 > i; ++i)
            {
                // The comparison is with the snapshot only. A second Apply with no new edits
                // therefore sends nothing, and a byte changed back to its snapshot value is not
                // sent either.
                if (BProfileData[i + 256 * MainPage.Define.NowProfile] == BProfileRawData[i + 256 * MainPage.Define.NowProfile])
                {
                    continue;
                }
                BProfileRawData[i + 256 * MainPage.Define.NowProfile] = BProfileData[i + 256 * MainPage.Define.NowProfile];
                MainPage.Functions.SetFeature(new byte[] {0x00, 0xC4, 0x0F, 0x00, (byte) i, BProfileData[i + 256 * MainPage.Define.NowProfile]}, MainPage.Define.MouseDevice, 9u);
            }
            Mouse.OverrideCursor = Cursors.Arrow;
            // Only Apply is disabled. OK stays enabled, so the applied values can still be
            // committed to the mirror.
            ApplyB.IsEnabled = false;
        }

        /// <summary>
        /// Toggles the link button by checking which image its background currently shows, so the
        /// image is the only record of the state. Only LinkB2 also switches between the single
        /// sensitivity slider and the separate X and Y sliders.
        /// </summary>
        private void LinkB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var imageUri = ((ImageBrush)((Label)sender).Background).ImageSource.ToString();
            if (imageUri.Contains("LinkOFF.png"))
            {
                // Unlinking shows the separate sliders and starts both at the combined value.
                if (((Label) sender).Name == "LinkB2")
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    SenSliderX.Value = SenSlider.Value;
                    SenSliderY.Value = SenSlider.Value;
                }
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/LinkON.png", UriKind.Absolute), Color1);
            }
            else if (imageUri.Contains("LinkON.png"))
            {
                if (((Label) sender).Name == "LinkB2")
                {
                    SenSliderGrid.Visibility = Visibility.Hidden;
                    SenSlider.Visibility = Visibility.Visible;
                    XY.Visibility = Visibility.Visible;
                    // Linking shows the combined slider again and gives it the X slider's value.
                    // The Y value is dropped.
                    SenSlider.Value = SenSliderX.Value;
                }
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/LinkOFF.png", UriKind.Absolute), Color1);
            }
            // Apply and OK are enabled whenever the button is released, even when the image
            // matched neither state and nothing else changed.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        /// <summary>
        /// Shared by the combined, X and Y sensitivity sliders, which are told apart by Name. The
        /// guard skips all work if the labels X, Y and XY do not exist yet, such as while the XAML
        /// is still loading. The value is first rounded to a whole number, so each byte gets an
        /// integer.
        /// </summary>
        private void SenSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (X != null && Y != null && XY != null)
            {
                ((Slider)sender).Value = Convert.ToInt32(((Slider)sender).Value);
                if (((Slider) sender).Name == "SenSliderX")
                {
                    // The label follows the thumb, 2 pixels per step from an offset of 11. It
                    // shows the value times 100. Example: 5 puts the label at 11 + 4 = 15 and
                    // shows 500.
                    X.Margin = new Thickness(11 + (((Slider) sender).Value - 1) * 2, 4, 0, 0);
                    X.Content = ((Slider)sender).Value * 100;
                    // X goes to byte 102 and Y to byte 101. The combined slider writes both, and
                    // byte 104 is recomputed just below.
                    BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = (byte)((Slider)sender).Value;
                }
                else if (((Slider)sender).Name == "SenSliderY")
                {
                    Y.Margin = new Thickness(11 + (((Slider)sender).Value - 1) * 2, 33, 0, 0);
                    Y.Content = ((Slider)sender).Value * 100;
                    BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = (byte)((Slider)sender).Value;
                }
                else if (((Slider)sender).Name == "SenSlider")
                {
                    XY.Margin = new Thickness(109 + (((Slider)sender).Value - 1) * 2, 178, 0, 0);
                    XY.Content = ((Slider)sender).Value * 100;
                    BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = (byte)((Slider)sender).Value;
                    BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = (byte)((Slider)sender).Value;
                    // This write to byte 104 is replaced a few lines below by 0x03 or 0x00, so the
                    // byte never keeps the slider value.
                    BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = (byte)((Slider)sender).Value;
                }

                // Byte 104 carries a flag per axis, set when the value is above 57. X uses flag 0
                // and Y flag 1 through SetByteBit, and the combined slider sets both at once.
                // Example: X = 60 sets flag 0 and leaves flag 1 unchanged, while the combined
                // slider at 40 clears the byte to 0.
                if (((Slider) sender).Value > 57 && ((Slider) sender).Name == "SenSliderX")
                {
                    BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = MainPage.Functions.SetByteBit(BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile], 0, "1");
                }
                else if (((Slider)sender).Value > 57 && ((Slider)sender).Name == "SenSliderY")
                {
                    BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = MainPage.Functions.SetByteBit(BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile], 1, "1");
                }
                else if (((Slider)sender).Value > 57 && ((Slider)sender).Name == "SenSlider")
                {
                    BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x03;
                }
                else if (((Slider)sender).Value <= 57 && ((Slider)sender).Name == "SenSliderX")
                {
                    BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = MainPage.Functions.SetByteBit(BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile], 0, "0");
                }
                else if (((Slider)sender).Value <= 57 && ((Slider)sender).Name == "SenSliderY")
                {
                    BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = MainPage.Functions.SetByteBit(BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile], 1, "0");
                }
                else if (((Slider)sender).Value <= 57 && ((Slider)sender).Name == "SenSlider")
                {
                    BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
            }
            // These run even when the guard above skipped, so any value change enables saving.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        /// <summary>
        /// Handles the function combo: the selected index picks the function group. Most entries
        /// write a full five-byte slot and show that group's panel. Entries 2 and 3 only show a
        /// panel, and their sub-combos write the slot.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            switch (((System.Windows.Controls.ComboBox)sender).SelectedIndex)
            {
                // Entry 0 restores a default that depends on the button. Buttons 0 to 4 get
                // mouse-button bits 1, 2, 4, 8 and 16. Buttons 5 and 7 get 0xFF, 6 gets 10, 8 gets
                // 0x0D, 9 gets 9, 10 gets 00 01 and 11 gets all zeros. A ButtonNum outside 0 to 11
                // leaves the slot unchanged.
                case 0:
                    switch (ButtonNum)
                    {
                        case 0:
                            BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 1;
                            BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 1;
                            BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            break;
                        case 1:
                            BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 1;
                            BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 2;
                            BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            break;
                        case 2:
                            BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 1;
                            BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 4;
                            BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            break;
                        case 3:
                            BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 1;
                            BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 8;
                            BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            break;
                        case 4:
                            BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 1;
                            BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 16;
                            BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            break;
                        case 5:
                            BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0xFF;
                            BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            break;
                        case 6:
                            BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 10;
                            BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            break;
                        case 7:
                            BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0xFF;
                            BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            break;
                        case 8:
                            BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x0D;
                            BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            break;
                        case 9:
                            BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 9;
                            BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            break;
                        case 10:
                            BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                            BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            break;
                        case 11:
                            BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            break;
                    }
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                // Entry 1, the macro entry, refreshes the file list and writes type 6 with zero
                // arguments. The file and repeat mode chosen afterwards are sent by WriteMacro and
                // not stored in the slot.
                case 1:
                    ListMacro();
                    BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x06;
                    BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Visible;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                // Entry 2 writes nothing. If neither radio is checked, the Mouse radio is checked,
                // so one of the two single-key lists is always active.
                case 2:
                    if (!MRB.IsChecked.Value)
                    {
                        if (!KRB.IsChecked.Value)
                        {
                            MRB.IsChecked = true;
                        }
                    }
                    SingleKey.Visibility = Visibility.Visible;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    break;
                // Entry 3 picks the sensitivity sub-entry from the slot's current type. The
                // mapping matches switchProfile for 0x09, 0x0A, 0x0B, 0x10 and 0x15, and any other
                // type selects entry 1. The slot itself is written when SenFunction's choice is
                // handled.
                case 3:
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    switch (BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile])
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
                // Entry 4 writes type 0x0F and shows the launch panel. The application itself is
                // chosen by Level_Copy_MouseLeftButtonUp and stored in the registry, not in the
                // slot.
                case 4:
                    BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x0F;
                    BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                // Entries 5, 6 and 7 write types 0x0D, 0x0E and 0xFF with zero arguments.
                // switchProfile maps these back to entries 5, 6 and 7.
                case 5:
                    BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x0D;
                    BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 6:
                    BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x0E;
                    BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 7:
                    BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0xFF;
                    BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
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
        /// Both radios can route here. Whichever is checked enables its own list and disables the
        /// other, so only one list can change the slot. Apply and OK follow whether that list has a
        /// selection. In Key mode, text already in AL1 from a recorded key also enables them.
        /// </summary>
        private void MRB_Checked(object sender, RoutedEventArgs e)
        {
            if (MRB.IsChecked.Value)
            {
                SingleKeyFunction.IsEnabled = true;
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
                if (SingleKeyFunction2.SelectedIndex == -1)
                {
                    ApplyB.IsEnabled = false;
                    OKB.IsEnabled = false;
                }
                else
                {
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                }
                // An empty AL1 returns early and keeps the state set just above. Otherwise a
                // recorded key counts as a valid choice even with no preset selected.
                if (AL1.Text.ToString() == "")
                {
                    return;
                }
                ApplyB.IsEnabled = true;
                OKB.IsEnabled = true;
            }
        }

        /// <summary>
        /// Writes the five-byte slot for a named single-key entry. The list may be either
        /// single-key list. The shown text is passed through ReturnEnglish and then matched against
        /// English labels, so the switch works whatever language the list is shown in. An entry
        /// with no matching label changes no byte, but Apply and OK are still enabled at the end.
        /// </summary>
        private void SingleKeyFunction_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox) sender).SelectedIndex > -1)
            {
                var value = MainPage.Language.ReturnEnglish(((ComboBoxItem) ((ComboBox) sender).Items[((ComboBox) sender).SelectedIndex]).Content.ToString());
                switch (value)
                {
                    // The mouse-button entries use type 1 with a one-bit mask in byte 101: 0x01
                    // Click, 0x02 Right, 0x04 Scroll, 0x08 Backward and 0x10 Forward.
                    // switchProfile decodes the same masks.
                    case "Click":
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        break;
                    case "Right Button":
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        break;
                    case "Scroll Button":
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x04;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        break;
                    // Double Click is the only type-4 pattern and fills all five bytes.
                    case "Double Click":
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x04;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x10;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x10;
                        break;
                    case "Backward":
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x08;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        break;
                    case "Forward":
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x10;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        break;
                    // The scroll entries use type 0, with byte 101 as direction: 0 for up, 1 for
                    // down.
                    case "Scroll Up":
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        break;
                    case "Scroll Down":
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        break;
                    // The media entries use type 3 with the code in byte 101, and byte 102 zero.
                    // Web Browser and Media Player set byte 102 to 2 and 1, and switchProfile
                    // tests those values first.
                    case "Volume Down":
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x03;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0xEA;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        break;
                    case "Volume Up":
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x03;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0xE9;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        break;
                    // Temporary keeps the current bytes 101 and 102, to preserve the X and Y
                    // values. If they are equal, the single linked slider is shown. Otherwise the
                    // separate sliders are shown with the link shown as ON. A zero value becomes
                    // 1, so no slider starts at 0. If assigning a slider throws, both bytes fall
                    // back to 1.
                    case "Temporary":
                        if (BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] ==
                            BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile])
                        {
                            Level.Visibility = Visibility.Hidden;
                            SenSlider.Visibility = Visibility.Visible;
                            ENXY.Visibility = Visibility.Visible;
                            LinkB2.Visibility = Visibility.Visible;
                            SenSliderGrid.Visibility = Visibility.Visible;
                            XY.Visibility = Visibility.Visible;
                            try
                            {
                                if (BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] != 0)
                                {
                                    SenSlider.Value = BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile];
                                }
                                else
                                {
                                    SenSlider.Value = 1;
                                    BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 1;
                                    BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 1;
                                }
                            }
                            catch (System.SystemException)
                            {
                                BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 1;
                                BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 1;
                            }
                            MainPage.LabelSet.BackGround(LinkB2, new Uri("pack://application:,,,/Resources/VENTUSX/LinkOFF.png", UriKind.Absolute), Color1);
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
                                if (BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] != 0)
                                {
                                    SenSliderX.Value = BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile];
                                }
                                else
                                {
                                    SenSliderX.Value = 1;
                                    BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 1;
                                }
                                if (BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] != 0)
                                {
                                    SenSliderY.Value = BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile];
                                }
                                else
                                {
                                    SenSliderY.Value = 1;
                                    BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 1;
                                }
                            }
                            catch (System.SystemException )
                            {
                                BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 1;
                                BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 1;
                            }
                            MainPage.LabelSet.BackGround(LinkB2, new Uri("pack://application:,,,/Resources/VENTUSX/LinkON.png", UriKind.Absolute), Color1);
                        }
                        // The type is written last, after the slider setup above may have changed
                        // bytes 101, 102 and 104, so only byte 100 is set here.
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x10;
                        break;
                    // Level up, Level down and the two Rotate entries show the level panel and
                    // write types 0x09, 0x0A, 0x0B and 0x0C with zero arguments. The levels
                    // themselves are edited in the LevelSetting dialog.
                    case "Level up":
                        Level.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        ENXY.Visibility = Visibility.Hidden;
                        LinkB2.Visibility = Visibility.Hidden;
                        SenSliderGrid.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x09;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        break;
                    case "Level down":
                        Level.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        ENXY.Visibility = Visibility.Hidden;
                        LinkB2.Visibility = Visibility.Hidden;
                        SenSliderGrid.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x0A;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        break;
                    // On The Fly hides every sensitivity control and writes 15 01 00 00 00.
                    case "On The Fly":
                        Level.Visibility = Visibility.Hidden;
                        SenSlider.Visibility = Visibility.Hidden;
                        ENXY.Visibility = Visibility.Hidden;
                        LinkB2.Visibility = Visibility.Hidden;
                        SenSliderGrid.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x15;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        break;
                    case "Rotate [+]":
                        Level.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        ENXY.Visibility = Visibility.Hidden;
                        LinkB2.Visibility = Visibility.Hidden;
                        SenSliderGrid.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x0b;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        break;
                    case "Rotate [-]":
                        Level.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        ENXY.Visibility = Visibility.Hidden;
                        LinkB2.Visibility = Visibility.Hidden;
                        SenSliderGrid.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x0c;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        break;
                    case "Web Browser":
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x03;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x23;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        break;
                    case "Media Player":
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x03;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x83;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        break;
                    case "Play/ Pause":
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x03;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0xCD;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        break;
                    case "Next Track":
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x03;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0xB5;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        break;
                    case "Prev Track":
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x03;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0xB6;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        break;
                    // The keyboard presets use type 2 with a modifier mask in byte 101 and a key
                    // code in byte 102. Each preset clears AL1, so an older recorded key does not
                    // stay shown next to a preset.
                    case "Right Arrow":
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x4F;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        AL1.Text = "";
                        break;
                    case "Left Arrow":
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x50;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        AL1.Text = "";
                        break;
                    case "Down Arrow":
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x51;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        AL1.Text = "";
                        break;
                    case "Up Arrow":
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x52;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        AL1.Text = "";
                        break;
                    // Presets with a modifier must keep byte 101 exactly as written here.
                    // switchProfile checks both bytes for these, and it falls through to the
                    // recorded-key display when they differ.
                    case "Web Browser Home":
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x04;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x4A;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        AL1.Text = "";
                        break;
                    case "Web Browser refresh":
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x3E;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        AL1.Text = "";
                        break;
                    case "Copy":
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x06;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        AL1.Text = "";
                        break;
                    case "Paste":
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x19;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        AL1.Text = "";
                        break;
                    case "Alt-Tab":
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x04;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x2B;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        AL1.Text = "";
                        break;
                    case "Show Desktop":
                        BProfileData[100 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                        BProfileData[101 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x08;
                        BProfileData[102 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x07;
                        BProfileData[103 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[104 + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                        AL1.Text = "";
                        break;
                }
            }
            // Any change in the list enables saving, including clearing the selection to -1.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        /// <summary>
        /// Marks the press as handled so it stops here instead of bubbling up to the window's
        /// handlers, where it could start a drag.
        /// </summary>
        private void Level_Copy_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void Level_Copy_MouseEnter(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/KeyAssLaunchON.png", System.UriKind.Absolute), Color1);
        }

        private void Level_Copy_MouseLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/KeyAssLaunchOFF.png", System.UriKind.Absolute), Color1);
        }

        /// <summary>
        /// Lets the user pick a link file for the launch function and stores the result straight in
        /// the registry, under the same value names Cancel restores. A local variable shadows the
        /// field with the same name, so the field keeps its load-time pair and Cancel can still
        /// write the old values back.
        /// </summary>
        private void Level_Copy_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var LaunchApp = MainPage.WinFormControls.SelectLinkFile(false);
            // The same create-then-reopen chain as in Cancel. Each missing level is created, and
            // the model's key is then opened for writing.
            var registryKey = Microsoft.Win32.Registry.CurrentUser;
            registryKey = registryKey.OpenSubKey("Software", true);
            registryKey = registryKey.CreateSubKey("PelbeRex");
            registryKey = Microsoft.Win32.Registry.CurrentUser;
            registryKey = registryKey.OpenSubKey("Software", true);
            registryKey = registryKey.OpenSubKey("PelbeRex", true);
            registryKey = registryKey.CreateSubKey("GAMING MOUSE");
            registryKey = Microsoft.Win32.Registry.CurrentUser;
            registryKey = registryKey.OpenSubKey("Software", true);
            registryKey = registryKey.OpenSubKey("PelbeRex", true);
            registryKey = registryKey.OpenSubKey("GAMING MOUSE", true);
            registryKey = registryKey.CreateSubKey(MainPage.Define.ModelName);
            registryKey = Microsoft.Win32.Registry.CurrentUser;
            registryKey = registryKey.OpenSubKey("Software", true);
            registryKey = registryKey.OpenSubKey("PelbeRex", true);
            registryKey = registryKey.OpenSubKey("GAMING MOUSE", true);
            registryKey = registryKey.OpenSubKey(MainPage.Define.ModelName, true);
            registryKey.SetValue("Profile" + MainPage.Define.NowProfile + "Button" + ButtonNum + "App", LaunchApp[0]);
            registryKey.SetValue("Profile" + MainPage.Define.NowProfile + "Button" + ButtonNum + "AppName", LaunchApp[1]);
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        /// <summary>
        /// Opens the level editor modally with the working copy, then reloads from the EEPROM
        /// mirror once it closes. Edits made in this window and not yet in the mirror are replaced
        /// by the mirror's bytes, and the Apply snapshot is reset.
        /// </summary>
        private void Level_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            LevelSet = new LevelSetting(BProfileData);
            LevelSet.Owner = this;
            LevelSet.ShowDialog();
            initData(EEPROM.EEPROMAddress.ProfileData);
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        /// <summary>
        /// Every key press is marked handled, so AL1 never takes typed text. Its text is set only
        /// by the raw-input capture in WndProc.
        /// </summary>
        private void AL1_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Stores the repeat mode in the first two macro bytes: mode in byte 0 and count in byte 1.
        /// Index 0 is 5, index 2 is 7, index 3 is 4, and index 1 is 12 with the count taken from
        /// the MacroCount dialog. These values must match the decoding in switchProfile.
        /// </summary>
        private void MRepeat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
            switch (MRepeat.SelectedIndex)
            {
                case 0:
                    MacroData[0] = 5;
                    MacroData[1] = 0;
                    return;
                // The count dialog opens only while this window is active. A selection made in
                // code while the window is inactive, such as during construction, breaks out
                // without a dialog and leaves bytes 0 and 1 as they were.
                case 1:
                    if (IsActive)
                    {
                        MacroWindow = new MacroCount();
                        MacroWindow.Owner = this;
                        MacroWindow.ShowDialog();
                        if (MacroWindow.DialogResult != null && MacroWindow.DialogResult.Value)
                        {
                            MacroData[1] = MainPage.Define.RepeatCount;
                            MacroData[0] = 12;
                            return;
                        }
                        // A cancelled or closed dialog moves the selection back to index 0. That
                        // re-enters this handler and writes mode 5 with count 0.
                        MRepeat.SelectedIndex = 0;
                        return;
                    }
                    break;
                case 2:
                    MacroData[1] = 0;
                    MacroData[0] = 7;
                    return;
                case 3:
                    MacroData[0] = 4;
                    MacroData[1] = 0;
                    break;
            }
            // Reached only from the cases that break instead of returning, and when nothing is
            // selected. A cleared selection disables Apply and OK, so a repeat mode must be chosen
            // before saving.
            if (MRepeat.SelectedIndex == -1)
            {
                ApplyB.IsEnabled = false;
                OKB.IsEnabled = false;
            }
        }

        /// <summary>
        /// Loads the chosen macro file into MacroData. The repeat combo is then cleared, which runs
        /// MRepeat_SelectionChanged with -1 and disables Apply and OK. Picking a file therefore
        /// discards any repeat bytes set before, and the repeat mode must be chosen after the file
        /// so that bytes 0 and 1 are written into the new data.
        /// </summary>
        private void MAssign_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (MAssign.SelectedIndex > -1)
            {
                // The path is MacroFolder, then the entry's full name kept in its tooltip, then
                // ".mac". The file replaces MacroData entirely, and its length decides how many
                // bytes WriteMacro sends.
                MacroData = File.ReadAllBytes(MainPage.Define.MacroFolder + ((System.Windows.Controls.ComboBoxItem)MAssign.Items[MAssign.SelectedIndex]).ToolTip + ".mac");
                MRepeat.IsEnabled = true;
                MRepeat.SelectedIndex = -1;
            }
        }
    }
}
