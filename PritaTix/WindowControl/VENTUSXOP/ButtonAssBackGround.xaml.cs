/*
 * Edits one button's assignment in one profile. Each button owns a five-byte record at 79 + 5 ×
 * button + 256 × profile and a macro slot at 1280 + 256 × (12 × profile + button). initData copies
 * the incoming bytes into a working array and an Apply baseline, and switchProfile decodes the
 * record into the controls. Selection handlers, sliders and keys captured in WndProc rewrite the
 * record in the working array. Apply and OK run WriteMacro, then send the changed bytes of the
 * current profile block; OK also updates the shared EEPROM copy, and Cancel pushes that copy back
 * to the device.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Microsoft.Win32;
using MainPage;
using System.IO;
using PritaTix.Properties;

namespace PritaTix.WindowControl.VENTUSXOP
{
    public partial class ButtonAssBackGround : Window
    {
        /// <summary>
        /// Runs Functions.PathUIString over MainG's children. It needs the element tree built by
        /// InitializeComponent, so the constructor calls it after that.
        /// </summary>
        private void PathUIString()
        {
            Functions.PathUIString(MainG.Children);
        }
        /// <summary>
        /// Last cursor position relative to the window. Window_MouseMove updates it and
        /// Window_MouseLeftButtonDown reads it to decide whether a press may drag the window.
        /// </summary>
        private Point WindowMouseXY = new Point(0, 0);
        /// <summary>
        /// Working copy of the profile image. Every handler edits this array, and Apply, OK and
        /// Cancel compare it with the baseline or the shared EEPROM copy to decide which bytes to
        /// send.
        /// </summary>
        private byte[] BProfileData;
        /// <summary>
        /// Baseline for Apply. initData fills it, Apply moves it forward byte by byte as it sends
        /// changes, and WriteMacro updates it for the macro slot. A byte that differs from the
        /// working copy is what Apply counts as unsent.
        /// </summary>
        private byte[] BProfileRawData;
        /// <summary>
        /// White brush passed with every background image swap done through LabelSet.BackGround.
        /// </summary>
        private SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        /// <summary>
        /// Result of the last raw-input recording; WndProc reads its Button and Action strings to
        /// build the key record.
        /// </summary>
        private Macro.Macrox KeyData = new Macro.Macrox();
        /// <summary>
        /// Index of the edited button, used in every record offset. Button 2 of profile 1 puts the
        /// record at 79 + 10 + 256 = 345 through 349.
        /// </summary>
        private int ButtonNum;
        /// <summary>
        /// Text passed to the constructor. For a macro record, switchProfile selects the MAssign
        /// item whose shown text equals it.
        /// </summary>
        private string functionText = "";
        /// <summary>
        /// Launch-file pair read from Functions.RunApp after each decode. Cancel writes this pair
        /// back to the registry, undoing a pick made in Level_Copy_MouseLeftButtonUp, which uses
        /// its own local array and leaves this field alone.
        /// </summary>
        private string[] LaunchApp = { "", "" };
        /// <summary>
        /// Macro bytes that WriteMacro copies into the button's macro slot. Until a file is picked
        /// it holds 292 zero bytes apart from the first two, which MRepeat_SelectionChanged sets.
        /// After a pick it is replaced by the file's bytes, so its length follows the file.
        /// </summary>
        private byte[] MacroData = new byte[292];
        /// <summary>
        /// Level dialog opened modally by Level_MouseLeftButtonUp.
        /// </summary>
        private Window LevelSet;
        /// <summary>
        /// Repeat count dialog opened by MRepeat_SelectionChanged.
        /// </summary>
        private Window MacroWindow;
        /// <summary>
        /// Num is the button index and Text the name matched against macro items. The steps must
        /// run in this order: the controls exist only after InitializeComponent, and initData's
        /// call to switchProfile reads ButtonNum and functionText, so both are stored before it.
        /// </summary>
        public ButtonAssBackGround(byte[] Data, int Num, string Text)
        {
            InitializeComponent();
            PathUIString();
            ButtonNum = Num;
            functionText = Text;
            initData(Data);
        }
        /// <summary>
        /// Rebuilds MAssign from every .mac file under Define.MacroFolder, subfolders included.
        /// Each item shows the path with the folder prefix and every ".mac" removed, shortened to
        /// 28 characters by Functions.SmallerString, and keeps the unshortened form in ToolTip.
        /// MAssign_SelectionChanged rebuilds the file path from that ToolTip, so the two must stay
        /// inverse. A file at the macro folder plus "sub\fire.mac" gets ToolTip "sub\fire" and is
        /// read back from the folder plus "sub\fire" plus ".mac".
        /// </summary>
        private void ListMacro()
        {
            MAssign.Items.Clear();
            // Directory.GetFiles throws if the folder does not exist; an empty folder leaves
            // MAssign with no items.
            string[] MacroFile = Directory.GetFiles(Define.MacroFolder, "*.mac", SearchOption.AllDirectories);
            for (int ind = 0; ind < MacroFile.Length; ind++)
            {
                ComboBoxItem MacroAssign = new ComboBoxItem
                { VerticalAlignment = VerticalAlignment.Stretch, HorizontalAlignment = HorizontalAlignment.Stretch, Width = 210, Height = 25, MaxWidth = 210, MinHeight = 25, Style = (Style)TryFindResource("TtComboBoxItemII"), FontSize = 14 };
                // The C# literal "\\\\" is two backslash characters, so the first Replace turns
                // each doubled separator into one before the folder prefix is stripped.
                MacroAssign.Content = Functions.SmallerString(MacroFile[ind].Replace("\\\\", "\\").Replace(Define.MacroFolder, "").Replace(".mac", ""), 28);
                MacroAssign.ToolTip = MacroFile[ind].Replace("\\\\", "\\").Replace(Define.MacroFolder, "").Replace(".mac", "");
                this.MAssign.Items.Add(MacroAssign);
                MacroAssign = null;
            }
        }
        /// <summary>
        /// Decodes the button's five-byte record into the UI. The byte at 79 plus the offset picks
        /// the function family, and bytes 80 and 81 pick the entry inside it. The values tested
        /// here mirror the ones written by ComboBox_SelectionChanged,
        /// SingleKeyFunction_SelectionChanged and WndProc, so a change on one side needs the same
        /// change on the other.
        /// </summary>
        private void switchProfile()
        {
            // Clears all three selections and both key-display controls first, so a family that
            // sets no entry leaves them blank instead of showing the previous decode.
            this.Function.SelectedIndex = -1;
            this.SenFunction.SelectedIndex = -1;
            this.SingleKeyFunction.SelectedIndex = -1;
            CL1.Content = "";
            AL1.Text = "";
            // The type byte; with profile 0 and button 0 it is index 79. A value without a case,
            // such as the 255 written for Function entry 7, falls to the default branch.
            switch (this.BProfileData[79 + (5 * this.ButtonNum) + 256 * Define.NowProfile])
            {
                // Type 0: a byte 80 value of 0 or 1 selects entry 6 or 7. These are the pairs
                // SingleKeyFunction_SelectionChanged writes for "Scroll Up" (0) and "Scroll Down"
                // (1).
                case 0:
                    {
                        switch (this.BProfileData[80 + (5 * this.ButtonNum) + 256 * Define.NowProfile])
                        {
                            case 0:
                                this.SingleKeyFunction.SelectedIndex = 6;
                                break;
                            case 1:
                                this.SingleKeyFunction.SelectedIndex = 7;
                                break;
                        }
                        MRB.IsChecked = true;
                        this.Function.SelectedIndex = 2;
                        this.SingleKey.Visibility = Visibility.Visible;
                        this.SenGrid.Visibility = Visibility.Hidden;
                        this.Launch.Visibility = Visibility.Hidden;
                        this.Macro.Visibility = Visibility.Hidden;
                        break;
                    }
                // Type 1: byte 80 is a single bit, matching the writer's 1, 2, 4, 8 and 16 for
                // Click, Right Button, Scroll Button, Backward and Forward. Entry 3 is skipped
                // here because it comes from type 4. A value of 3, or any unlisted value, leaves
                // no entry selected.
                case 1:
                    {
                        switch (this.BProfileData[80 + (5 * this.ButtonNum) + 256 * Define.NowProfile])
                        {
                            case 1:
                                this.SingleKeyFunction.SelectedIndex = 0;
                                break;
                            case 2:
                                this.SingleKeyFunction.SelectedIndex = 1;
                                break;
                            case 4:
                                this.SingleKeyFunction.SelectedIndex = 2;
                                break;
                            case 8:
                                this.SingleKeyFunction.SelectedIndex = 4;
                                break;
                            case 16:
                                this.SingleKeyFunction.SelectedIndex = 5;
                                break;
                            case 3:
                                break;
                        }
                        MRB.IsChecked = true;
                        this.Function.SelectedIndex = 2;
                        this.SingleKey.Visibility = Visibility.Visible;
                        this.SenGrid.Visibility = Visibility.Hidden;
                        this.Launch.Visibility = Visibility.Hidden;
                        this.Macro.Visibility = Visibility.Hidden;
                        break;
                    }
                // Type 2 is a keyboard record: byte 80 holds modifier bits and byte 81 a key code.
                // The fixed presets are tested first, in order. The first five look at byte 81
                // alone, so any record whose key code is 79, 80, 81, 82 or 62 shows as that preset
                // whatever its modifier.
                case 2:
                    {
                        KRB.IsChecked = true;
                        this.Function.SelectedIndex = 2;
                        this.SingleKey.Visibility = Visibility.Visible;
                        this.SenGrid.Visibility = Visibility.Hidden;
                        this.Launch.Visibility = Visibility.Hidden;
                        this.Macro.Visibility = Visibility.Hidden;
                        // The last five presets need both bytes to match, as the writer stores
                        // them: 74 with 4, 6 with 1, 25 with 1, 43 with 4, and 7 with 8. Only when
                        // no preset matches is the key shown by name in CL1.
                        if (this.BProfileData[81 + (5 * this.ButtonNum) + 256 * Define.NowProfile] == 79)
                        {
                            KRB.IsChecked = true;
                            this.SingleKeyFunction2.SelectedIndex = 0;
                        }
                        else if (this.BProfileData[81 + (5 * this.ButtonNum) + 256 * Define.NowProfile] == 80)
                        {
                            KRB.IsChecked = true;
                            this.SingleKeyFunction2.SelectedIndex = 1;
                        }
                        else if (this.BProfileData[81 + (5 * this.ButtonNum) + 256 * Define.NowProfile] == 81)
                        {
                            KRB.IsChecked = true;
                            this.SingleKeyFunction2.SelectedIndex = 2;
                        }
                        else if (this.BProfileData[81 + (5 * this.ButtonNum) + 256 * Define.NowProfile] == 82)
                        {
                            KRB.IsChecked = true;
                            this.SingleKeyFunction2.SelectedIndex = 3;
                        }
                        else if (this.BProfileData[81 + (5 * this.ButtonNum) + 256 * Define.NowProfile] == 62)
                        {
                            KRB.IsChecked = true;
                            this.SingleKeyFunction2.SelectedIndex = 5;
                        }
                        else if (this.BProfileData[81 + (5 * this.ButtonNum) + 256 * Define.NowProfile] == 74 & this.BProfileData[80 + (5 * this.ButtonNum) + 256 * Define.NowProfile] == 4)
                        {
                            KRB.IsChecked = true;
                            this.SingleKeyFunction2.SelectedIndex = 4;
                        }
                        else if (this.BProfileData[81 + (5 * this.ButtonNum) + 256 * Define.NowProfile] == 6 & this.BProfileData[80 + (5 * this.ButtonNum) + 256 * Define.NowProfile] == 1)
                        {
                            KRB.IsChecked = true;
                            this.SingleKeyFunction2.SelectedIndex = 6;
                        }
                        else if (this.BProfileData[81 + (5 * this.ButtonNum) + 256 * Define.NowProfile] == 25 & this.BProfileData[80 + (5 * this.ButtonNum) + 256 * Define.NowProfile] == 1)
                        {
                            KRB.IsChecked = true;
                            this.SingleKeyFunction2.SelectedIndex = 7;
                        }
                        else if (this.BProfileData[81 + (5 * this.ButtonNum) + 256 * Define.NowProfile] == 43 & this.BProfileData[80 + (5 * this.ButtonNum) + 256 * Define.NowProfile] == 4)
                        {
                            KRB.IsChecked = true;
                            this.SingleKeyFunction2.SelectedIndex = 8;
                        }
                        else if (this.BProfileData[81 + (5 * this.ButtonNum) + 256 * Define.NowProfile] == 7 & this.BProfileData[80 + (5 * this.ButtonNum) + 256 * Define.NowProfile] == 8)
                        {
                            KRB.IsChecked = true;
                            this.SingleKeyFunction2.SelectedIndex = 9;
                        }
                        else
                        {
                            // No preset matched. With byte 80 at 0, the key name comes from
                            // MainPage.Macro.GetKeyData on byte 81. Otherwise byte 80 is expected
                            // to hold one modifier bit, as WndProc writes for a lone modifier key,
                            // and bit k is shown through GetKeyData(112 + k). For example, R-Ctrl
                            // is stored as 16 (bit 4) and shown as GetKeyData(116). A byte 80 with
                            // several bits set matches no case and leaves CL1 empty.
                            switch (this.BProfileData[80 + (5 * this.ButtonNum) + 256 * Define.NowProfile])
                            {
                                case 0:
                                    {
                                        string[] KeyName = MainPage.Macro.GetKeyData(this.BProfileData[81 + (5 * this.ButtonNum) + 256 * Define.NowProfile]);
                                        CL1.Content = KeyName[0];
                                        break;
                                    }
                                case 1:
                                    {
                                        string[] KeyName = MainPage.Macro.GetKeyData(112);
                                        CL1.Content = KeyName[0];
                                        break;
                                    }
                                case 2:
                                    {
                                        string[] KeyName = MainPage.Macro.GetKeyData(113);
                                        CL1.Content = KeyName[0];
                                        break;
                                    }
                                case 4:
                                    {
                                        string[] KeyName = MainPage.Macro.GetKeyData(114);
                                        CL1.Content = KeyName[0];
                                        break;
                                    }
                                case 8:
                                    {
                                        string[] KeyName = MainPage.Macro.GetKeyData(115);
                                        CL1.Content = KeyName[0];
                                        break;
                                    }
                                case 16:
                                    {
                                        string[] KeyName = MainPage.Macro.GetKeyData(116);
                                        CL1.Content = KeyName[0];
                                        break;
                                    }
                                case 32:
                                    {
                                        string[] KeyName = MainPage.Macro.GetKeyData(117);
                                        CL1.Content = KeyName[0];
                                        break;
                                    }
                                case 64:
                                    {
                                        string[] KeyName = MainPage.Macro.GetKeyData(118);
                                        CL1.Content = KeyName[0];
                                        break;
                                    }
                                case 128:
                                    {
                                        string[] KeyName = MainPage.Macro.GetKeyData(119);
                                        CL1.Content = KeyName[0];
                                        break;
                                    }
                            }
                        }
                        break;
                    }
                // Type 3: byte 81 picks the group and byte 80 the entry within it, matching the
                // writer. Group 0 holds 234, 233, 181, 182 and 205 (Volume Down, Volume Up, Next
                // Track, Prev Track, Play/ Pause). Group 1 holds 131 (Media Player) and group 2
                // holds 35 (Web Browser). Any other pair leaves no entry selected.
                case 3:
                    {
                        switch (this.BProfileData[81 + (5 * this.ButtonNum) + 256 * Define.NowProfile])
                        {
                            case 0:
                                switch (this.BProfileData[80 + (5 * this.ButtonNum) + 256 * Define.NowProfile])
                                {
                                    case 234:
                                        this.SingleKeyFunction.SelectedIndex = 9;
                                        break;
                                    case 233:
                                        this.SingleKeyFunction.SelectedIndex = 8;
                                        break;
                                    case 181:
                                        this.SingleKeyFunction.SelectedIndex = 13;
                                        break;
                                    case 182:
                                        this.SingleKeyFunction.SelectedIndex = 14;
                                        break;
                                    case 205:
                                        this.SingleKeyFunction.SelectedIndex = 12;
                                        break;
                                }
                                break;
                            case 1:
                                switch (this.BProfileData[80 + (5 * this.ButtonNum) + 256 * Define.NowProfile])
                                {
                                    case 131:
                                        this.SingleKeyFunction.SelectedIndex = 11;
                                        break;
                                }
                                break;
                            case 2:
                                switch (this.BProfileData[80 + (5 * this.ButtonNum) + 256 * Define.NowProfile])
                                {
                                    case 35:
                                        this.SingleKeyFunction.SelectedIndex = 10;
                                        break;
                                }
                                break;
                        }
                        MRB.IsChecked = true;
                        this.Function.SelectedIndex = 2;
                        this.SingleKey.Visibility = Visibility.Visible;
                        this.SenGrid.Visibility = Visibility.Hidden;
                        this.Launch.Visibility = Visibility.Hidden;
                        this.Macro.Visibility = Visibility.Hidden;
                        break;
                    }
                // Type 4 is the record SingleKeyFunction_SelectionChanged writes for "Double
                // Click"; it is decoded from the type byte alone.
                case 4:
                    {
                        MRB.IsChecked = true;
                        this.Function.SelectedIndex = 2;
                        this.SingleKeyFunction.SelectedIndex = 3;
                        this.SingleKey.Visibility = Visibility.Visible;
                        this.SenGrid.Visibility = Visibility.Hidden;
                        this.Launch.Visibility = Visibility.Hidden;
                        this.Macro.Visibility = Visibility.Hidden;
                        break;
                    }
                // Type 6 is a macro record. The MAssign search compares the shortened item text
                // with functionText and stops at the first match; with no match the current
                // MAssign selection is kept. The repeat mode is read from the first byte of the
                // button's macro slot in the shared EEPROM copy, not from the working array.
                case 6:
                    {
                        this.Function.SelectedIndex = 1;
                        this.Cursor = System.Windows.Input.Cursors.Wait;
                        for (int X = 0; this.MAssign.Items.Count > X; X++)
                        {
                            if (((ComboBoxItem)this.MAssign.Items[X]).Content.ToString() == this.functionText)
                            {
                                this.MAssign.SelectedIndex = X;
                                break;
                            }
                        }
                        // Inverse of MRepeat_SelectionChanged, which stores 5, 12, 7 and 4 for
                        // entries 0 to 3; an unknown value shows as entry 0. For profile 0, button
                        // 3 this reads index 1280 + 256 × 3 = 2048.
                        switch (EEPROM.EEPROMAddress.ProfileData[1280 + 256 * (12 * Define.NowProfile + this.ButtonNum)])
                        {
                            case 4:
                                this.MRepeat.SelectedIndex = 3;
                                break;
                            case 5:
                                this.MRepeat.SelectedIndex = 0;
                                break;
                            case 7:
                                this.MRepeat.SelectedIndex = 2;
                                break;
                            case 12:
                                this.MRepeat.SelectedIndex = 1;
                                break;
                            default:
                                this.MRepeat.SelectedIndex = 0;
                                break;
                        }
                        this.Cursor = null;
                        break;
                    }
                // Types 9, 10, 11, 12, 16 and 21 form the sensitivity family under Function entry
                // 3. SingleKeyFunction_SelectionChanged writes them for Level up, Level down,
                // Rotate [+], Rotate [-], Temporary and On The Fly, and they select SenFunction
                // entries 1, 2, 4, 5, 0 and 3.
                case 9:
                    this.Function.SelectedIndex = 3;
                    this.SenFunction.SelectedIndex = 1;
                    this.SingleKey.Visibility = Visibility.Hidden;
                    this.SenGrid.Visibility = Visibility.Visible;
                    this.Launch.Visibility = Visibility.Hidden;
                    this.Macro.Visibility = Visibility.Hidden;
                    break;
                case 10:
                    this.Function.SelectedIndex = 3;
                    this.SenFunction.SelectedIndex = 2;
                    this.SingleKey.Visibility = Visibility.Hidden;
                    this.SenGrid.Visibility = Visibility.Visible;
                    this.Launch.Visibility = Visibility.Hidden;
                    this.Macro.Visibility = Visibility.Hidden;
                    break;
                case 11:
                    this.Function.SelectedIndex = 3;
                    this.SenFunction.SelectedIndex = 4;
                    this.SingleKey.Visibility = Visibility.Hidden;
                    this.SenGrid.Visibility = Visibility.Visible;
                    this.Launch.Visibility = Visibility.Hidden;
                    this.Macro.Visibility = Visibility.Hidden;
                    break;
                case 12:
                    this.Function.SelectedIndex = 3;
                    this.SenFunction.SelectedIndex = 5;
                    this.SingleKey.Visibility = Visibility.Hidden;
                    this.SenGrid.Visibility = Visibility.Visible;
                    this.Launch.Visibility = Visibility.Hidden;
                    this.Macro.Visibility = Visibility.Hidden;
                    break;
                case 16:
                    this.Function.SelectedIndex = 3;
                    this.SenFunction.SelectedIndex = 0;
                    this.SenGrid.Visibility = Visibility.Visible;
                    this.SingleKey.Visibility = Visibility.Hidden;
                    this.Launch.Visibility = Visibility.Hidden;
                    this.Macro.Visibility = Visibility.Hidden;
                    break;
                case 21:
                    this.Function.SelectedIndex = 3;
                    this.SenFunction.SelectedIndex = 3;
                    this.SingleKey.Visibility = Visibility.Hidden;
                    this.SenGrid.Visibility = Visibility.Visible;
                    this.Launch.Visibility = Visibility.Hidden;
                    this.Macro.Visibility = Visibility.Hidden;
                    break;
                // Types 13, 14 and 15 select Function entries 5, 6 and 4, the inverse of
                // ComboBox_SelectionChanged, which writes 13, 14 and 15 for those entries.
                case 13:
                    this.Function.SelectedIndex = 5;
                    break;
                case 14:
                    this.Function.SelectedIndex = 6;
                    break;
                case 15:
                    this.Function.SelectedIndex = 4;
                    break;
                // Any other type, including the 255 written for entry 7, selects entry 7.
                default:
                    Function.SelectedIndex = 7;
                    break;
            }
            // Runs after every decode, so each reload through initData also refreshes the launch
            // pair that Cancel writes back.
            LaunchApp = Functions.RunApp(Define.NowProfile, ButtonNum, false, Define.ModelName);
        }
        /// <summary>
        /// Copies Data element by element into two new arrays, so later edits to the working copy
        /// or the baseline never write into the caller's array, then redraws the UI. It is called
        /// with the constructor's data and later with the shared EEPROM copy, and each call
        /// discards any unsent edits in the working copy.
        /// </summary>
        private void initData(byte[] Data)
        {
            this.BProfileData = new byte[Data.Length];
            this.BProfileRawData = new byte[Data.Length];
            for (int X = 0; X < Data.Length; X++)
            {
                this.BProfileData[X] = Data[X];
                this.BProfileRawData[X] = Data[X];
            }
            switchProfile();
        }
        /// <summary>
        /// Message hook added in Window_Loaded; it acts only on message 255 (WM_INPUT, 0x00FF). Two
        /// wParam values are handled apart, before any raw-input parsing, and every other WM_INPUT
        /// is parsed for a key press to record. It returns IntPtr.Zero on every path and never sets
        /// handled, so WPF keeps processing each message.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {
            if (Msg == 255)
            {
                switch ((int)wParam)
                {
                    // Reloads the working copy and the baseline from the shared EEPROM copy and
                    // redraws the UI. It then posts the same message to the first owned window, if
                    // any, so an open child dialog gets it too.
                    case 41475:
                        {
                            this.Cursor = System.Windows.Input.Cursors.Wait;
                            initData(EEPROM.EEPROMAddress.ProfileData);
                            this.Cursor = null;
                            if (OwnedWindows.Count > 0)
                            {
                                NativeMethods.PostMessage(new WindowInteropHelper(OwnedWindows[0]).Handle, 0x00FF, wParam, lParam);
                            }
                        }
                        return IntPtr.Zero;
                    // Only passes the message on to the first owned window; this window's data is
                    // untouched.
                    case 41731:
                        {
                            if (OwnedWindows.Count > 0)
                            {
                                NativeMethods.PostMessage(new WindowInteropHelper(OwnedWindows[0]).Handle, 0x00FF, wParam, lParam);
                            }
                        }
                        return IntPtr.Zero;
                }
                // Functions.GetRawData unpacks lParam, and the third entry of its first row is
                // used as the device handle.
                ArrayList[] llRawData = Functions.GetRawData(lParam);
                UInt32 size = 0;
                // Standard two-call use of GetRawInputDeviceInfo with RIDI_DEVICENAME
                // (0x20000007). The first call, with a null buffer, only fills size; the second
                // fills the buffer allocated from it. The buffer is freed as soon as the name is
                // copied out.
                RawHIDInput.GetRawInputDeviceInfo((IntPtr)llRawData[0][2], 0x20000007, IntPtr.Zero, ref size);
                IntPtr pData = Marshal.AllocHGlobal((int)size);
                RawHIDInput.GetRawInputDeviceInfo((IntPtr)llRawData[0][2], 0x20000007, pData, ref size);
                string deviceName = Marshal.PtrToStringAnsi(pData);
                Marshal.FreeHGlobal(pData);
                deviceName.ToUpper();
                // Recording happens only when the first row's second entry is 1, KRB is checked
                // and AL1 has keyboard focus; every other input passes through unchanged.
                if (Convert.ToInt32(llRawData[0][1]) == 1)
                {
                    if (KRB.IsChecked.Value && AL1.IsKeyboardFocused)
                    {
                        SingleKeyFunction2.SelectedIndex = -1;
                        // Clears any selected preset and resets the recorder before
                        // MainPage.Macro.RecordMacro reads this message.
                        MainPage.Macro.initKeyDatax();
                        KeyData = MainPage.Macro.RecordMacro(hwnd, Msg, wParam, lParam);
                        // Only a recorded action equal to MainPage.Language.S75 changes the
                        // record. Each of the eight modifier names stores type 2 with one bit in
                        // byte 80, from 1 for L-Ctrl to 128 for R-Win, and a zero key code. Any
                        // other key stores type 2, no modifier, and the code from GetKeyScanCode.
                        // Every branch zeroes bytes 82 and 83, so leftovers from an earlier record
                        // type do not remain.
                        if (KeyData.Action == MainPage.Language.S75)
                        {
                            AL1.Text = KeyData.Button;
                            if (KeyData.Button == "L-Ctrl")
                            {
                                this.BProfileData[79 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 2;
                                this.BProfileData[80 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 1;
                                this.BProfileData[81 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 0;
                                this.BProfileData[82 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 0;
                                this.BProfileData[83 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 0;
                            }
                            else if (KeyData.Button == "L-Shift")
                            {
                                this.BProfileData[79 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 2;
                                this.BProfileData[80 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 2;
                                this.BProfileData[81 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 0;
                                this.BProfileData[82 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 0;
                                this.BProfileData[83 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 0;
                            }
                            else if (KeyData.Button == "L-Alt")
                            {
                                this.BProfileData[79 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 2;
                                this.BProfileData[80 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 4;
                                this.BProfileData[81 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 0;
                                this.BProfileData[82 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 0;
                                this.BProfileData[83 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 0;
                            }
                            else if (KeyData.Button == "L-Win")
                            {
                                this.BProfileData[79 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 2;
                                this.BProfileData[80 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 8;
                                this.BProfileData[81 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 0;
                                this.BProfileData[82 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 0;
                                this.BProfileData[83 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 0;
                            }
                            else if (KeyData.Button == "R-Ctrl")
                            {
                                this.BProfileData[79 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 2;
                                this.BProfileData[80 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 16;
                                this.BProfileData[81 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 0;
                                this.BProfileData[82 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 0;
                                this.BProfileData[83 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 0;
                            }
                            else if (KeyData.Button == "R-Shift")
                            {
                                this.BProfileData[79 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 2;
                                this.BProfileData[80 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 32;
                                this.BProfileData[81 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 0;
                                this.BProfileData[82 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 0;
                                this.BProfileData[83 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 0;
                            }
                            else if (KeyData.Button == "R-Alt")
                            {
                                this.BProfileData[79 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 2;
                                this.BProfileData[80 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 64;
                                this.BProfileData[81 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 0;
                                this.BProfileData[82 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 0;
                                this.BProfileData[83 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 0;
                            }
                            else if (KeyData.Button == "R-Win")
                            {
                                this.BProfileData[79 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 2;
                                this.BProfileData[80 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 128;
                                this.BProfileData[81 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 0;
                                this.BProfileData[82 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 0;
                                this.BProfileData[83 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 0;
                            }
                            else
                            {
                                this.BProfileData[79 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 2;
                                this.BProfileData[80 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 0;
                                this.BProfileData[81 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = MainPage.Macro.GetKeyScanCode(KeyData.Button, KeyData.Action);
                                this.BProfileData[82 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 0;
                                this.BProfileData[83 + (5 * this.ButtonNum) + 256 * Define.NowProfile] = 0;
                            }
                            // A recorded key is the only edit this handler makes, so Apply and OK
                            // are enabled only after one is stored.
                            ApplyB.IsEnabled = true;
                            OKB.IsEnabled = true;
                        }
                    }
                }
            }
            return IntPtr.Zero;
        }
        /// <summary>
        /// Setup that needs the window handle waits for Loaded, when the handle exists. The hook
        /// routes messages to WndProc, and Functions.RegRawInput2 registers the handle for raw
        /// input. Apply and OK start disabled, which also resets any enabling done by selection
        /// handlers while the constructor decoded the record.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(WndProc);
            Functions.RegRawInput2(new WindowInteropHelper(this).Handle);
            ApplyB.IsEnabled = false;
            OKB.IsEnabled = false;
        }
        /// <summary>
        /// Starts a window drag only when the last recorded cursor position lies in the top band:
        /// left of 545 and above 33. DragMove throws InvalidOperationException when the left button
        /// is no longer down, and that case is ignored.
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
            catch (InvalidOperationException)
            {
            }
        }
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            WindowMouseXY = Mouse.GetPosition(this);
        }
        /// <summary>
        /// Hover swaps the label's background between the ON and OFF images of the same button.
        /// </summary>
        private void ApplyB_MouseEnter(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), Color1);
        }
        private void ApplyB_MouseLeave(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), Color1);
        }
        /// <summary>
        /// Marks the press handled so it does not bubble on to ancestor elements; the action runs
        /// on button up.
        /// </summary>
        private void ApplyB_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// Cancel walks the whole working array. Any byte that differs from the shared EEPROM copy,
        /// or whose baseline differs from it, is reset from the shared copy and sent, so bytes
        /// already sent by Apply are also put back on the device. The registry launch pair is
        /// restored to the values read at decode time, a final report built from ProfileData[0] is
        /// sent, and DialogResult false closes the dialog.
        /// </summary>
        private void CancelB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            for (int X = 0; this.BProfileData.Length > X; X++)
            {
                if (this.BProfileData[X] != EEPROM.EEPROMAddress.ProfileData[X] || this.BProfileRawData[X] != EEPROM.EEPROMAddress.ProfileData[X])
                {
                    this.BProfileData[X] = EEPROM.EEPROMAddress.ProfileData[X];
                    Functions.SetFeature(new byte[] { 0, 196, 15, 0, (byte)X, this.BProfileData[X] }, Define.MouseDevice, 9);
                }
            }
            // Each CreateSubKey opens or creates one level, so the chain also works when the keys
            // do not exist yet; the deepest key is then reopened writable for SetValue. Value
            // names are "Profile" + profile + "Button" + button + "App" or "AppName", for example
            // Profile1Button3App.
            RegistryKey rkApp = Registry.CurrentUser;
            rkApp = rkApp.OpenSubKey("Software", true).CreateSubKey("PelbeRex");
            rkApp = Registry.CurrentUser;
            rkApp = rkApp.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).CreateSubKey("GAMING MOUSE");
            rkApp = Registry.CurrentUser;
            rkApp = rkApp.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).OpenSubKey("GAMING MOUSE", true).CreateSubKey(Define.ModelName);
            rkApp = Registry.CurrentUser;
            rkApp = rkApp.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).OpenSubKey("GAMING MOUSE", true).OpenSubKey(Define.ModelName, true);
            rkApp.SetValue("Profile" + Define.NowProfile + "Button" + ButtonNum + "App", LaunchApp[0]);
            rkApp.SetValue("Profile" + Define.NowProfile + "Button" + ButtonNum + "AppName", LaunchApp[1]);
            // The "{0:X2}" text of ProfileData[0] has two hex digits, and Substring(1, 1) keeps
            // the second, so the byte sent is the value's low four bits. For example, 0x23 becomes
            // "23", then "3", then 3.
            Functions.SetFeature(new byte[] { 0, 196, 15, 1, Convert.ToByte(string.Format("{0:X2}", EEPROM.EEPROMAddress.ProfileData[0]).Substring(1, 1), 16) }, Define.MouseDevice, 9);
            this.DialogResult = false;
        }
        /// <summary>
        /// Returns false, sending nothing, only when Function entry 1 is chosen and MAssign or
        /// MRepeat has no selection; OK and Apply then stop before sending any record bytes.
        /// Otherwise it writes the macro if entry 1 is chosen, sends the closing report and returns
        /// true.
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
                // Each macro byte is written at once to the working copy, the Apply baseline, the
                // shared EEPROM copy and the mouse, so neither the later 256-byte comparison nor
                // Cancel sends it again. The local
                // slot is 1280 + 256 × (12 × profile + button). The device address is 6144 + 256 ×
                // (12 × profile + button), sent as low byte then high byte. Example: profile 1,
                // button 2, byte 0 gives local 4864 and device 9728, sent as 0 and 38. The byte
                // count is MacroData's length, which after a macro is picked is the file's length.
                for (int X = 0; X < MacroData.Length; X++)
                {
                    BProfileData[1280 + (256 * (12 * Define.NowProfile + ButtonNum)) + X] = MacroData[X];
                    this.BProfileRawData[1280 + (256 * (12 * Define.NowProfile + ButtonNum)) + X] = MacroData[X];
                    EEPROM.EEPROMAddress.ProfileData[1280 + (256 * (12 * Define.NowProfile + ButtonNum)) + X] = this.BProfileData[1280 + (256 * (12 * Define.NowProfile + ButtonNum)) + X];
                    Functions.SetFeature(new byte[] { 0, 222, (byte)((6144 + (256 * (12 * Define.NowProfile + ButtonNum)) + X) % 256), (byte)((6144 + (256 * (12 * Define.NowProfile + ButtonNum)) + X) / 256), this.MacroData[X] }, Define.MouseDevice, 9);
                }
            }
            // Sent on every successful call, with or without a macro, so OK and Apply send it
            // before the record bytes.
            Functions.SetFeature(new byte[] { 0, 196, 2, 0, 0 }, Define.MouseDevice, 9);
            return true;
        }
        /// <summary>
        /// OK saves. After WriteMacro it scans the current profile's 256-byte block, and each byte
        /// that differs from the shared EEPROM copy or from the baseline is copied into the shared
        /// copy and sent. The report carries the offset inside the block, so the type byte of
        /// profile 1, button 2, at index 345, is sent as 89. DialogResult true then closes the
        /// dialog.
        /// </summary>
        private void OKB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            // A false result from WriteMacro leaves the dialog open with nothing sent, so the
            // macro and repeat choices can still be completed.
            if (!WriteMacro())
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                return;
            }
            for (int X = 0; 256 > X; X++)
            {
                if (this.BProfileData[X + 256 * Define.NowProfile] != EEPROM.EEPROMAddress.ProfileData[X + 256 * Define.NowProfile] || this.BProfileRawData[X + 256 * Define.NowProfile] != this.BProfileData[X + 256 * Define.NowProfile])
                {
                    EEPROM.EEPROMAddress.ProfileData[X + 256 * Define.NowProfile] = this.BProfileData[X + 256 * Define.NowProfile];
                    Functions.SetFeature(new byte[] { 0, 196, 15, 0, (byte)X, this.BProfileData[X + 256 * Define.NowProfile] }, Define.MouseDevice, 9);
                }
            }
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            this.DialogResult = true;
        }
        /// <summary>
        /// Apply sends the current profile block's bytes that differ from the baseline and moves
        /// the baseline forward, but leaves the shared EEPROM copy alone. A later Cancel therefore
        /// sees those bytes differ from the shared copy and puts the device back. The dialog stays
        /// open; Apply is disabled and OK keeps its state.
        /// </summary>
        private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            if (!WriteMacro())
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                return;
            }
            for (int X = 0; 256 > X; X++)
            {
                if (this.BProfileData[X + 256 * Define.NowProfile] != this.BProfileRawData[X + 256 * Define.NowProfile])
                {
                    this.BProfileRawData[X + 256 * Define.NowProfile] = this.BProfileData[X + 256 * Define.NowProfile];
                    Functions.SetFeature(new byte[] { 0, 196, 15, 0, (byte)X, this.BProfileData[X + 256 * Define.NowProfile] }, Define.MouseDevice, 9);
                }
            }
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            ApplyB.IsEnabled = false;
        }
        /// <summary>
        /// Toggles between one shared sensitivity slider and separate X and Y sliders, reading the
        /// current state from the label's background image name. Unlinking copies the shared value
        /// into both axis sliders, and linking shows the shared slider again with SenSliderX's
        /// value. Both directions flip the image and enable Apply and OK.
        /// </summary>
        private void LinkB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            string ON_OFF = (((Label)sender).Background as ImageBrush).ImageSource.ToString();
            if (ON_OFF.Contains("LinkOFF.png"))
            {
                // Only LinkB2 changes the slider layout; any other label using this handler just
                // toggles its image.
                if (((Label)sender).Name == "LinkB2")
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;

                    SenSliderX.Value = SenSlider.Value;
                    SenSliderY.Value = SenSlider.Value;

                }
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/LinkON.png", UriKind.Absolute), Color1);
            }
            else if (ON_OFF.Contains("LinkON.png"))
            {
                if (((Label)sender).Name == "LinkB2")
                {
                    SenSliderGrid.Visibility = Visibility.Hidden;
                    SenSlider.Visibility = Visibility.Visible;
                    XY.Visibility = Visibility.Visible;
                    SenSlider.Value = SenSlider.Value == SenSlider.Minimum ? 5 : 1;
                    SenSlider.Value = SenSliderX.Value;
                }
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/LinkOFF.png", UriKind.Absolute), Color1);
            }
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }
        /// <summary>
        /// Handles the sliders by their names. The guard skips the work while X, Y or XY is still
        /// null, as during InitializeComponent. The value is first rounded to a whole step, and
        /// each step moves the matching left margin by 2.75 and shows (value + 1) × 100. Value 5
        /// puts X at 11 + 4 × 2.75 = 22 and shows 600. SenSliderX writes byte 80, SenSliderY byte
        /// 81, and SenSlider writes both.
        /// </summary>
        private void SenSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (X != null && Y != null && XY != null)
            {
                ((Slider)sender).Value = Convert.ToInt32(((Slider)sender).Value);
                // Assigning the rounded value raises this handler again with a whole number, which
                // leaves the value as it is on that second pass.
                if (((Slider)sender).Name == "SenSliderX")
                {
                    X.Margin = new Thickness(11 + (((Slider)sender).Value - 1) * 2.75, 4, 0, 0);
                    X.Content = (((Slider)sender).Value + 1) * 100;
                    BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = (byte)((Slider)sender).Value;
                }
                else if (((Slider)sender).Name == "SenSliderY")
                {
                    Y.Margin = new Thickness(11 + (((Slider)sender).Value - 1) * 2.75, 33, 0, 0);
                    Y.Content = (((Slider)sender).Value + 1) * 100;
                    BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = (byte)((Slider)sender).Value;
                }
                else if (((Slider)sender).Name == "SenSlider")
                {
                    XY.Margin = new Thickness(109 + (((Slider)sender).Value - 1) * 2.75, 178, 0, 0);
                    XY.Content = (((Slider)sender).Value + 1) * 100;
                    BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = (byte)((Slider)sender).Value;
                    BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = (byte)((Slider)sender).Value;
                }
            }
            // Sits outside the guard, so any slider change enables Apply and OK even when no byte
            // was written.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }
        /// <summary>
        /// Handles Function entries. Entry 0 copies the button's five bytes from the default table
        /// in Properties.Resources, read 256 bytes further on: for profile 0, button 0, bytes 335
        /// to 339 land at 79 to 83. Entries 1 and 4 to 7 write a type byte plus four zero bytes: 6
        /// for the macro entry, and 15, 13, 14 and 255 for the others. Entries 2 and 3 only change
        /// panels. No case runs for -1.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (((ComboBox)sender).SelectedIndex)
            {
                case 0:
                    BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = Properties.Resources.VENTUSXOPDefault[335 + (5 * ButtonNum) + 256 * Define.NowProfile];
                    BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = Properties.Resources.VENTUSXOPDefault[336 + (5 * ButtonNum) + 256 * Define.NowProfile];
                    BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = Properties.Resources.VENTUSXOPDefault[337 + (5 * ButtonNum) + 256 * Define.NowProfile];
                    BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = Properties.Resources.VENTUSXOPDefault[338 + (5 * ButtonNum) + 256 * Define.NowProfile];
                    BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = Properties.Resources.VENTUSXOPDefault[339 + (5 * ButtonNum) + 256 * Define.NowProfile];
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 1:
                    // ListMacro runs first so MAssign is filled when the macro panel appears; the
                    // macro bytes and repeat mode are written later by WriteMacro.
                    ListMacro();
                    BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 6;
                    BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                    BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                    BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                    BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Visible;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 2:
                    // Checks MRB when neither mode button is checked, so the single-key panel
                    // opens with a mode chosen.
                    if (MRB.IsChecked.Value == false)
                    {
                        if (KRB.IsChecked.Value == false)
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
                    // Preselects the sensitivity entry that matches the current type, using the
                    // same numbers as switchProfile; a record from another family selects entry 1.
                    switch (this.BProfileData[79 + 5 * ButtonNum + 256 * Define.NowProfile])
                    {
                        case 9:
                            this.SenFunction.SelectedIndex = 1;
                            break;
                        case 10:
                            this.SenFunction.SelectedIndex = 2;
                            break;
                        case 11:
                            this.SenFunction.SelectedIndex = 4;
                            break;
                        case 16:
                            this.SenFunction.SelectedIndex = 0;
                            break;
                        case 21:
                            this.SenFunction.SelectedIndex = 3;
                            break;
                        default:
                            this.SenFunction.SelectedIndex = 1;
                            break;
                    }
                    SenGrid.Visibility = Visibility.Visible;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 4:
                    BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 15;
                    BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                    BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                    BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                    BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 5:
                    BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 13;
                    BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                    BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                    BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                    BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 6:
                    BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 14;
                    BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                    BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                    BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                    BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 7:
                    BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 255;
                    BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                    BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                    BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                    BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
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
        /// Handles checks of the two mode buttons. MRB mode enables the function list and disables
        /// the key-capture controls, and Apply and OK follow whether a function entry is selected.
        /// KRB mode enables SingleKeyFunction2, CL1 and AL1 so WndProc can record a key into AL1.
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
        /// Works on whichever list raised it. MainPage.Language.ReturnEnglish turns the item text
        /// into English, so the cases below match in any UI language, and each case writes the
        /// five-byte record. An English string with no case leaves the record unchanged. The values
        /// written here are the ones switchProfile decodes.
        /// </summary>
        private void SingleKeyFunction_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedIndex > -1)
            {
                string Function = MainPage.Language.ReturnEnglish(((ComboBoxItem)((ComboBox)sender).Items[((ComboBox)sender).SelectedIndex]).Content.ToString());
                switch (Function)
                {
                    case "Click":
                        {
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 1;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 1;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            break;
                        }
                    case "Right Button":
                        {
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 1;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 2;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            break;
                        }
                    case "Scroll Button":
                        {
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 1;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 4;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            break;
                        }
                    // Double Click is the only type 4 record and the only case that sets bytes 82
                    // and 83.
                    case "Double Click":
                        {
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 4;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 1;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 2;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0x10;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0x10;
                            break;
                        }
                    case "Backward":
                        {
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 1;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 8;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            break;
                        }
                    case "Forward":
                        {
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 1;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0x10;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            break;
                        }
                    case "Scroll Up":
                        {
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            break;
                        }
                    case "Scroll Down":
                        {
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 1;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            break;
                        }
                    case "Volume Down":
                        {
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 3;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 234;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            break;
                        }
                    case "Volume Up":
                        {
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 3;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 233;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            break;
                        }
                    // Temporary stores type 16 with X in byte 80 and Y in byte 81. A leftover 1
                    // and 0 pair, such as Click, Scroll Down or On The Fly leave, is first cleared
                    // to 0 and 0. Equal values open the linked single slider and different values
                    // the separate X and Y sliders. If assigning a slider throws, both bytes are
                    // reset to 0. The type byte is written last, after the slider assignments.
                    case "Temporary":
                        {
                            if (BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] == 1 && BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] == 0)
                            {
                                BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                                BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            }
                            if (BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] == BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile])
                            {
                                Level.Visibility = Visibility.Hidden;
                                SenSlider.Visibility = Visibility.Visible;
                                ENXY.Visibility = Visibility.Visible;
                                LinkB2.Visibility = Visibility.Visible;
                                SenSliderGrid.Visibility = Visibility.Visible;
                                XY.Visibility = Visibility.Visible;

                                try
                                {
                                    SenSlider.Value = (double)BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile];
                                }
                                catch (SystemException)
                                {
                                    BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                                    BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                                }
                                LabelSet.BackGround((Label)LinkB2, new Uri("pack://application:,,,/Resources/VENTUSX/LinkOFF.png", UriKind.Absolute), Color1);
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
                                    SenSliderX.Value = (double)BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile];
                                    SenSliderY.Value = (double)BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile];
                                }
                                catch (SystemException)
                                {
                                    BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                                    BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                                }

                                LabelSet.BackGround((Label)LinkB2, new Uri("pack://application:,,,/Resources/VENTUSX/LinkON.png", UriKind.Absolute), Color1);
                            }
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 16;
                            break;
                        }
                    // Level up, Level down and both Rotate entries show the Level button and store
                    // types 9, 10, 11 and 12 with zero data bytes.
                    case "Level up":
                        {
                            Level.Visibility = Visibility.Visible;
                            SenSlider.Visibility = Visibility.Hidden;
                            ENXY.Visibility = Visibility.Hidden;
                            LinkB2.Visibility = Visibility.Hidden;
                            SenSliderGrid.Visibility = Visibility.Hidden;
                            XY.Visibility = Visibility.Hidden;
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 9;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            break;
                        }
                    case "Level down":
                        {
                            Level.Visibility = Visibility.Visible;
                            SenSlider.Visibility = Visibility.Hidden;
                            ENXY.Visibility = Visibility.Hidden;
                            LinkB2.Visibility = Visibility.Hidden;
                            SenSliderGrid.Visibility = Visibility.Hidden;
                            XY.Visibility = Visibility.Hidden;
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 10;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;

                            break;
                        }
                    // On The Fly hides every sensitivity control and stores type 21 with byte 80
                    // set to 1.
                    case "On The Fly":
                        {
                            Level.Visibility = Visibility.Hidden;
                            SenSlider.Visibility = Visibility.Hidden;
                            ENXY.Visibility = Visibility.Hidden;
                            LinkB2.Visibility = Visibility.Hidden;
                            SenSliderGrid.Visibility = Visibility.Hidden;
                            XY.Visibility = Visibility.Hidden;
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 21;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 1;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            break;
                        }
                    case "Rotate [+]":
                        {
                            Level.Visibility = Visibility.Visible;
                            SenSlider.Visibility = Visibility.Hidden;
                            ENXY.Visibility = Visibility.Hidden;
                            LinkB2.Visibility = Visibility.Hidden;
                            SenSliderGrid.Visibility = Visibility.Hidden;
                            XY.Visibility = Visibility.Hidden;
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 11;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            break;
                        }
                    case "Rotate [-]":
                        {
                            Level.Visibility = Visibility.Visible;
                            SenSlider.Visibility = Visibility.Hidden;
                            ENXY.Visibility = Visibility.Hidden;
                            LinkB2.Visibility = Visibility.Hidden;
                            SenSliderGrid.Visibility = Visibility.Hidden;
                            XY.Visibility = Visibility.Hidden;
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 12;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            break;
                        }
                    // Web Browser and Media Player are type 3 records in groups 2 and 1 of byte
                    // 81, which switchProfile checks first. The media keys below use group 0.
                    case "Web Browser":
                        {
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 3;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 35;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 2;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            break;
                        }
                    case "Media Player":
                        {
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 3;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 131;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 1;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            break;
                        }
                    case "Play/ Pause":
                        {
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 3;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 205;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            break;
                        }
                    case "Next Track":
                        {
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 3;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 181;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            break;
                        }
                    case "Prev Track":
                        {
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 3;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 182;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            break;
                        }
                    // The keyboard presets store type 2 and clear AL1, so a key captured earlier
                    // is not shown beside the preset.
                    case "Right Arrow":
                        {
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 2;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 79;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            AL1.Text = "";
                            break;
                        }
                    case "Left Arrow":
                        {
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 2;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 80;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            AL1.Text = "";
                            break;
                        }
                    case "Down Arrow":
                        {
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 2;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 81;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            AL1.Text = "";
                            break;
                        }
                    case "Up Arrow":
                        {
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 2;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 82;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            AL1.Text = "";
                            break;
                        }
                    case "Web Browser Home":
                        {
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 2;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 4;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 74;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            AL1.Text = "";
                            break;
                        }
                    case "Web Browser refresh":
                        {
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 2;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 62;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            AL1.Text = "";
                            break;
                        }
                    case "Copy":
                        {
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 2;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 1;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 6;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            AL1.Text = "";
                            break;
                        }
                    case "Paste":
                        {
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 2;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 1;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 25;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            AL1.Text = "";
                            break;
                        }
                    case "Alt-Tab":
                        {
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 2;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 4;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 43;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            AL1.Text = "";
                            break;
                        }
                    case "Show Desktop":
                        {
                            BProfileData[79 + (5 * ButtonNum) + 256 * Define.NowProfile] = 2;
                            BProfileData[80 + (5 * ButtonNum) + 256 * Define.NowProfile] = 8;
                            BProfileData[81 + (5 * ButtonNum) + 256 * Define.NowProfile] = 7;
                            BProfileData[82 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            BProfileData[83 + (5 * ButtonNum) + 256 * Define.NowProfile] = 0;
                            AL1.Text = "";
                            break;
                        }
                }
            }
            // Runs even when nothing is selected, including when the selection is cleared to -1.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }
        /// <summary>
        /// Stops the press from bubbling to ancestor elements; the action runs on button up.
        /// </summary>
        private void Level_Copy_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        private void Level_Copy_MouseEnter(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyAssLaunchON.png", UriKind.Absolute), Color1);
        }
        private void Level_Copy_MouseLeave(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyAssLaunchOFF.png", UriKind.Absolute), Color1);
        }
        /// <summary>
        /// Lets the user pick a launch file and writes its path and name to the registry at once,
        /// under the same key and value names that Cancel restores. The result goes into a local
        /// array, so the LaunchApp field keeps the pair read at decode time for Cancel to write
        /// back.
        /// </summary>
        private void Level_Copy_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            string[] LaunchApp = WinFormControls.SelectLinkFile(false);
            RegistryKey rkApp = Registry.CurrentUser;
            rkApp = rkApp.OpenSubKey("Software", true).CreateSubKey("PelbeRex");
            rkApp = Registry.CurrentUser;
            rkApp = rkApp.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).CreateSubKey("GAMING MOUSE");
            rkApp = Registry.CurrentUser;
            rkApp = rkApp.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).OpenSubKey("GAMING MOUSE", true).CreateSubKey(Define.ModelName);
            rkApp = Registry.CurrentUser;
            rkApp = rkApp.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).OpenSubKey("GAMING MOUSE", true).OpenSubKey(Define.ModelName, true);
            rkApp.SetValue("Profile" + Define.NowProfile + "Button" + ButtonNum + "App", LaunchApp[0]);
            rkApp.SetValue("Profile" + Define.NowProfile + "Button" + ButtonNum + "AppName", LaunchApp[1]);
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }
        /// <summary>
        /// Opens the level dialog modally with the working array, then reloads from the shared
        /// EEPROM copy. Whatever the dialog left in that copy becomes the new working copy and
        /// baseline, and unsent edits made here are dropped.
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
        /// Marks every key press on AL1 handled so it goes no further; AL1's text is set by code,
        /// from WndProc and the presets.
        /// </summary>
        private void AL1_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// Sets the first two macro bytes for the chosen repeat mode: byte 0 gets 5, 12, 7 or 4 for
        /// entries 0 to 3, and byte 1 gets the count for entry 1. switchProfile reads byte 0 back.
        /// MAssign_SelectionChanged replaces MacroData with file bytes and then clears this
        /// selection, so the repeat mode must be chosen after the macro file.
        /// </summary>
        private void MRepeat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
            switch (MRepeat.SelectedIndex)
            {
                case 0:
                    this.MacroData[0] = 5;
                    this.MacroData[1] = 0;
                    break;
                case 1:
                    // The count dialog opens only while this window is active, so selection
                    // changes made from code while it is inactive do not open it. Cancelling the
                    // dialog falls back to entry 0, which re-enters this handler and writes 5 and
                    // 0.
                    if (this.IsActive)
                    {
                        MacroWindow = new MacroCount();
                        MacroWindow.Owner = this;
                        MacroWindow.ShowDialog();
                        if (MacroWindow.DialogResult.Value)
                        {
                            this.MacroData[1] = Define.RepeatCount;
                            this.MacroData[0] = 12;
                        }
                        else
                        {
                            MRepeat.SelectedIndex = 0;
                        }
                    }
                    break;
                case 2:
                    this.MacroData[1] = 0;
                    this.MacroData[0] = 7;
                    break;
                case 3:
                    this.MacroData[0] = 4;
                    this.MacroData[1] = 0;
                    break;
                // MAssign_SelectionChanged sets -1 after a file pick; WriteMacro also refuses to
                // run until a mode is chosen.
                case -1:
                    ApplyB.IsEnabled = false;
                    OKB.IsEnabled = false;
                    break;
            }
        }
        /// <summary>
        /// Loads the chosen file's bytes as the new macro data, rebuilding the path from
        /// Define.MacroFolder, the item's ToolTip and ".mac". File.ReadAllBytes throws if the file
        /// is gone.
        /// </summary>
        private void MAssign_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (MAssign.SelectedIndex > -1)
            {
                MacroData = File.ReadAllBytes(Define.MacroFolder + ((ComboBoxItem)MAssign.Items[MAssign.SelectedIndex]).ToolTip + ".mac");
                MRepeat.IsEnabled = true;
                // Clearing MRepeat forces a fresh repeat choice, whose two bytes then overwrite
                // the first two bytes read from the file.
                MRepeat.SelectedIndex = -1;
            }
        }
    }
}
