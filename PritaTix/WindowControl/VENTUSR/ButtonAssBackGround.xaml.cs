/*
 * Edits what one device button does in the current profile, working on a byte image of the profile
 * data. initData copies the image into a working buffer and an Apply baseline, and switchProfile
 * decodes the button's five-byte entry into the combo boxes and panels; selection, slider and
 * raw-input handlers encode the user's choice back into the working buffer. Apply and OK run
 * WriteMacro first, then send each changed byte of the profile's 256-byte region as a feature
 * report. Cancel restores bytes from EEPROM.EEPROMAddress.ProfileData, the third buffer that every
 * path compares against.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interop;
using MainPage;

using System.Runtime.InteropServices;
using System.IO;
using Microsoft.Win32;
using System.Collections;
using System.Windows.Shell;
using System.Windows.Threading;
using System.Drawing.Imaging;

using PritaTix.Properties;

namespace PritaTix.WindowControl.VENTUSR
{
    public partial class ButtonAssBackGround : Window
    {
        /// <summary>
        /// Working copy of the whole profile image, edited in place by the handlers. A button's
        /// entry is the five bytes at 79 + 5 * ButtonNum + 256 * Define.NowProfile, and the first
        /// of them selects the Function choice; for profile 1, button 2 that is bytes 345 to 349.
        /// </summary>
        private Byte[] BProfileData;
        /// <summary>
        /// Baseline as of the last load or Apply. ApplyB_MouseLeftButtonUp sends only bytes that
        /// differ from it, and Cancel also checks it so that bytes already applied to the device
        /// get sent back to their EEPROM value.
        /// </summary>
        private Byte[] BProfileRawData;
        /// <summary>
        /// Index of the edited button. Together with the profile it picks the five-byte entry, the
        /// macro block (seven blocks per profile) and the registry value names.
        /// </summary>
        private int ButtonNum;
        /// <summary>
        /// Last mouse position relative to the window, updated by Window_MouseMove and read by the
        /// drag handler.
        /// </summary>
        private Point WindowMouseXY = new Point(0.0, 0.0);
        /// <summary>
        /// White brush passed to every LabelSet.BackGround call along with the image.
        /// </summary>
        SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        /// <summary>
        /// Level dialog opened by Level_MouseLeftButtonUp; while it is open it is an owned window,
        /// so WndProc forwards messages to it.
        /// </summary>
        private Window LevelSet;
        /// <summary>
        /// Result of the latest raw-input recording; its Button text is shown in AL1 and turned
        /// into entry bytes in WndProc.
        /// </summary>
        private MainPage.Macro.Macrox KeyData = new MainPage.Macro.Macrox();
        /// <summary>
        /// Macro name given by the caller; for a macro entry switchProfile selects the MAssign item
        /// whose shown Content equals it.
        /// </summary>
        string functionText = "";
        /// <summary>
        /// Applies Functions.PathUIString to the children of the MainG grid, so it can only run
        /// once InitializeComponent has created them.
        /// </summary>
        private void PathUIString()
        {
            Functions.PathUIString(((Grid)MainG).Children);
        }
        /// <summary>
        /// Launch path and display name that switchProfile obtains from Functions.RunApp; Cancel
        /// writes this pair back to the registry.
        /// </summary>
        private string[] LaunchApp = { "", "" };
        /// <summary>
        /// Macro bytes for the button, 292 zero bytes until MAssign_SelectionChanged loads a file.
        /// Bytes 0 and 1 hold the repeat mode and count that MRepeat_SelectionChanged sets.
        /// </summary>
        private Byte[] MacroData = new Byte[292];
        /// <summary>
        /// Repeat-count dialog opened from MRepeat_SelectionChanged.
        /// </summary>
        private Window MacroWindow;
        /// <summary>
        /// Data is the profile image to edit, Num the button index and Text the macro name that
        /// switchProfile looks for.
        /// </summary>
        public ButtonAssBackGround(byte[] Data,int Num,string Text)
        {
            InitializeComponent();
            // InitializeComponent runs first because PathUIString and initData both use the named
            // elements.
            PathUIString();
            // ButtonNum and functionText are stored before initData because switchProfile reads
            // both to find the entry and the macro item.
            ButtonNum = Num;
            functionText = Text;

            // Edits land in private copies of Data, not in Data itself.
            initData(Data);
        }
        /// <summary>
        /// Rebuilds the MAssign list from the files matching *.mac under Define.MacroFolder,
        /// subfolders included. Each item's ToolTip keeps the name relative to the folder without
        /// the extension, for example sub\fire for &lt;folder&gt;sub\fire.mac. Its Content is that
        /// name shortened by Functions.SmallerString to 28. An empty folder leaves the list empty,
        /// and a missing folder makes Directory.GetFiles throw.
        /// </summary>
        private void ListMacro()
        {
            // Clearing also drops the selection, so MAssign.SelectedIndex stays -1 until an item
            // is picked, and WriteMacro refuses to save meanwhile.
            MAssign.Items.Clear();
            String[] MacroFile = Directory.GetFiles(Define.MacroFolder, "*.mac", SearchOption.AllDirectories); 
            for (int i = 0; MacroFile.Length > i; i++)
            {
                ComboBoxItem newItem = new ComboBoxItem();
                newItem.VerticalAlignment = VerticalAlignment.Stretch;
                newItem.HorizontalAlignment = HorizontalAlignment.Stretch;
                newItem.Width = 210;
                newItem.Height = 25;
                newItem.MaxWidth = 210;
                newItem.MinHeight = 25;
                newItem.MaxWidth = 210;
                newItem.MinHeight = 25;
                // TryFindResource returns null when the style is missing, which leaves the item
                // with its default style.
                newItem.Style = (Style)TryFindResource("TtComboBoxItemII");
                newItem.FontSize = 14;
                // Doubled backslashes are collapsed before the folder prefix and .mac are removed.
                // The SmallerString result is what switchProfile compares with functionText, so
                // the caller's name must be in this shortened form.
                newItem.Content = Functions.SmallerString(MacroFile[i].Replace("\\\\", "\\").Replace(Define.MacroFolder, "").Replace(".mac", ""), 28);
                // The ToolTip keeps the full relative name because MAssign_SelectionChanged
                // rebuilds the file path from it.
                newItem.ToolTip = MacroFile[i].Replace("\\\\", "\\").Replace(Define.MacroFolder, "").Replace(".mac", "");
                //add to combobox
                MAssign.Items.Add(newItem);
                newItem = null;
            }
        }
        /// <summary>
        /// Shows the stored assignment. It reads the entry's first byte and, for most values, bytes
        /// 80 and 81, then sets Function, a sub-combo, the radio buttons and the visible panel.
        /// Each sub-index it picks undoes what SingleKeyFunction_SelectionChanged or
        /// ComboBox_SelectionChanged wrote; for example, first byte 0x03 with 0xCD, 0x00 (Play/
        /// Pause) selects SingleKeyFunction 12. Values with no case land on Function 7, the choice
        /// that ComboBox_SelectionChanged stores as 255.
        /// </summary>
        private void switchProfile()
        {
            
            // All combos and key labels are cleared first, so a value with no matching case shows
            // empty sub-selections instead of stale ones.
            Function.SelectedIndex = -1;
            SenFunction.SelectedIndex = -1;
            SingleKeyFunction.SelectedIndex = -1;
            CL1.Content = "";
            AL1.Text = "";
            // Profile 0, button 1 switches on BProfileData[84], and the inner switches read 85 and
            // 86.
            switch (BProfileData[79 + (ButtonNum * 5) + (256 * Define.NowProfile)])
            {
                case 0x00:
                    // First byte 0x00: byte 80 of 0x00 is what the Scroll Up case writes (index 6)
                    // and 0x01 what Scroll Down writes (index 7); any other value leaves
                    // SingleKeyFunction empty.
                    switch (BProfileData[80 + (ButtonNum * 5) + (256 * Define.NowProfile)])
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
                case 0x01:
                    // First byte 0x01 carries one bit in byte 80: 0x01 Click, 0x02 Right Button,
                    // 0x04 Scroll Button, 0x08 Backward, 0x10 Forward. Index 3 is skipped here
                    // because Double Click is stored with first byte 0x04. A byte 80 of 0x03 or
                    // any other value leaves no selection.
                    switch (BProfileData[80 + (ButtonNum * 5) + (256 * Define.NowProfile)])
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
                case 0x02:
                    // First byte 0x02 is a key assignment, the kind WndProc stores for recorded
                    // keys. KRB is checked, and the preset pairs are tested in order: the first
                    // five match byte 81 alone, and the rest also need byte 80.
                    KRB.IsChecked = true;
                    
                    Function.SelectedIndex = 2;
                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    if (BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] == 0x4F)
                    {
                        KRB.IsChecked = true;                        
                        SingleKeyFunction2.SelectedIndex = 0;
                    }
                    else if (BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] == 0x50)
                    {
                        KRB.IsChecked = true;                        
                        SingleKeyFunction2.SelectedIndex = 1;
                    }
                    else if (BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] == 0x51)
                    {
                        KRB.IsChecked = true;                        
                        SingleKeyFunction2.SelectedIndex = 2;
                    }
                    else if (BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] == 0x52)
                    {
                        KRB.IsChecked = true;                        
                        SingleKeyFunction2.SelectedIndex = 3;
                    }
                    else if (BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] == 0x3E)
                    {
                        KRB.IsChecked = true;                        
                        SingleKeyFunction2.SelectedIndex = 5;
                    }
                    else if (BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] == 0x4A && BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] == 0x04)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 4;
                    }
                    else if (BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] == 0x06 && BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] == 0x01)
                    {
                        KRB.IsChecked = true;                        
                        SingleKeyFunction2.SelectedIndex = 6;
                    }
                    else if (BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] == 0x19 && BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] == 0x01)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 7;
                    }
                    else if (BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] == 0x2B && BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] == 0x04)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 8;
                    }
                    else if (BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] == 0x07 && BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] == 0x08)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 9;
                    }
                    else
                    {
                        // No preset matched, so the entry is a recorded key and its name goes to
                        // CL1. A byte 80 of zero means byte 81 holds the code from GetKeyScanCode.
                        // A single bit is one of the eight modifier flags WndProc writes, shown
                        // through GetKeyData of 0x70 plus the bit position, so 0x04 (L-Alt) gives
                        // 0x72. Byte 80 values with several bits set leave CL1 empty.
                        switch (BProfileData[80 + (ButtonNum * 5) + (256 * Define.NowProfile)])
                        {
                            case 0x00:   
                                string[] KeyData1 = MainPage.Macro.GetKeyData(BProfileData[81 + (ButtonNum * 5) + (256 * Define.NowProfile)]);
                                CL1.Content = KeyData1[0];
                                break;
                            case 0x01:
                                string[] KeyData2 = MainPage.Macro.GetKeyData(0x70);
                                CL1.Content = KeyData2[0];
                                break;
                            case 0x02:
                                string[] KeyData3 = MainPage.Macro.GetKeyData(0x71);
                                CL1.Content = KeyData3[0];
                                break;
                            case 0x04:
                                string[] KeyData4 = MainPage.Macro.GetKeyData(0x72);
                                CL1.Content = KeyData4[0];
                                break;
                            case 0x08:
                                string[] KeyData5 = MainPage.Macro.GetKeyData(0x73);
                                CL1.Content = KeyData5[0];
                                break;
                            case 0x10:
                                string[] KeyData6 = MainPage.Macro.GetKeyData(0x74);
                                CL1.Content = KeyData6[0];
                                break;
                            case 0x20:
                                string[] KeyData7 = MainPage.Macro.GetKeyData(0x75);
                                CL1.Content = KeyData7[0];
                                break;
                            case 0x40:
                                string[] KeyData8 = MainPage.Macro.GetKeyData(0x76);
                                CL1.Content = KeyData8[0];
                                break;
                            case 0x80:
                                string[] KeyData9 = MainPage.Macro.GetKeyData(0x77);
                                CL1.Content = KeyData9[0];
                                break;
                        }
                    }
                    break;
                case 0x03:
                    // First byte 0x03: byte 81 picks a group and byte 80 the item. Group 0x00
                    // holds Volume Up and Down, Next and Prev Track and Play/ Pause; 0x01 with
                    // 0x83 is Media Player (11), and 0x02 with 0x23 is Web Browser (10).
                    switch (BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)])
                    {
                        case 0x00:
                            switch (BProfileData[80 + (ButtonNum * 5) + (256 * Define.NowProfile)])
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
                            switch (BProfileData[80 + (ButtonNum * 5) + (256 * Define.NowProfile)])
                            {
                                case 0x83:
                                    SingleKeyFunction.SelectedIndex = 11;
                                    break;
                            }
                            break;
                        case 0x02:
                            switch (BProfileData[80 + (ButtonNum * 5) + (256 * Define.NowProfile)])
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
                case 0x04:
                    // First byte 0x04 is what the Double Click case writes; its other bytes are
                    // not checked.
                    MRB.IsChecked = true;
                    Function.SelectedIndex = 2;                    
                    SingleKeyFunction.SelectedIndex = 3;
                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    break;
                case 0x06:                    
                    // The loop below finds an item only if MAssign was already filled, which
                    // ListMacro does from ComboBox_SelectionChanged case 1.
                    Function.SelectedIndex = 1;
                    this.Cursor = Cursors.Wait;
                    for (int i3 = 0; i3 < MAssign.Items.Count; i3++)
                    {
                        // Matching is on Content, the shortened name. With no match MAssign stays
                        // at -1, and OK and Apply then stop in WriteMacro.
                        if (((ComboBoxItem)(MAssign.Items[i3])).Content.ToString() == functionText)
                        {
                            MAssign.SelectedIndex =  i3;
                            break;
                        }
                    }
                    // MRepeat is set only after MAssign. MAssign_SelectionChanged loads the macro
                    // file and resets MRepeat to -1, so the reverse order would lose the repeat
                    // mode. The mode is the first byte of this button's macro block in the EEPROM
                    // copy, at 0x500 + 0x100 * (7 * profile + button). For profile 1, button 2
                    // that is 0x500 + 0x100 * 9 = 0xE00.
                    switch (EEPROM.EEPROMAddress.ProfileData[0x500 + (0x100 * ((7 * Define.NowProfile) + (ButtonNum)))])
                    {
                        // 0x05 is index 0, 0x0C index 1, 0x07 index 2 and 0x04 index 3, the
                        // reverse of what MRepeat_SelectionChanged stores; unknown values also
                        // show index 0.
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
                    this.Cursor = null;

                    break;
                case 0x09:
                    // SenFunction entries select Function 3 and an index: 0x10 Temporary (0), 0x09
                    // Level up (1), 0x0A Level down (2), 0x15 On The Fly (3), 0x0B Rotate [+] (4),
                    // 0x0C Rotate [-] (5).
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
                case 0x0D:                    
                    // 0x0D, 0x0E and 0x0F are the values ComboBox_SelectionChanged stores for
                    // Function 5, 6 and 4; these cases only set Function and change no panel here.
                    Function.SelectedIndex = 5;                    
                    break;
                case 0x0E:
                    Function.SelectedIndex = 6;                    
                    break;
                case 0x0F:
                    Function.SelectedIndex = 4;                    
                    break;
                default:
                    // Any other value, including the 255 stored for Function 7, lands on index 7.
                    Function.SelectedIndex = 7;                    
                    break;
            }
            // Read after all selections and kept so that Cancel can write the pair back.
            LaunchApp =  Functions.RunApp(Define.NowProfile, ButtonNum, false, Define.ModelName);
        }
        /// <summary>
        /// Copies Data into new working and baseline buffers of the same length, then redraws the
        /// controls with switchProfile. It runs at construction, on the reload message in WndProc
        /// and after the level dialog closes. Each call drops unapplied edits and makes the
        /// baseline equal to the new data, so an Apply that follows sends nothing until something
        /// changes. A null Data throws before any copy.
        /// </summary>
        private void initData(Byte[] Data)
        {
            BProfileData = new Byte[Data.Length];
            BProfileRawData = new Byte[Data.Length];
            for (int i = 0; Data.Length > i; i++)
            {
                BProfileData[i] = Data[i];
                BProfileRawData[i] = Data[i];
            }
            switchProfile();
            
        }

        #region System Function
        
        /// <summary>
        /// Window hook for message 0xFF. wParam 0xA203 reloads the buffers from the EEPROM copy and
        /// 0xA303 does not; both post the same message on to the first owned window, such as the
        /// level or repeat-count dialog, and return. Any other wParam is read as raw input, and a
        /// key recorded while KRB is checked and AL1 has keyboard focus is stored in the entry.
        /// handled is never set, so WPF goes on processing the message.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref Boolean handled) {
            if (Msg == (int)0xFF) {
                switch ((int)wParam) {
                    case 0xA203:
                        this.Cursor = Cursors.Wait;
                        // The reload replaces both buffers from the EEPROM copy, so edits not yet
                        // applied are lost.
                        initData(EEPROM.EEPROMAddress.ProfileData);
                        this.Cursor = null;
                        if (OwnedWindows.Count > 0) {
                            // Forwarded so that an open child dialog sees the same message; with
                            // no owned window nothing is posted.
                            NativeMethods.PostMessage((new WindowInteropHelper(OwnedWindows[0])).Handle, 0xFF, wParam, lParam);
                        }
                        return IntPtr.Zero;
                    case 0xA303:
                        if (OwnedWindows.Count > 0) {
                            NativeMethods.PostMessage((new WindowInteropHelper(OwnedWindows[0])).Handle, 0xFF, wParam, lParam);
                        }
                        return IntPtr.Zero;
                }
                uint Size = 0;
                // Entry [0][2] from Functions.GetRawData is passed as the device handle of
                // GetRawInputDeviceInfo.
                ArrayList[] GetRawData2 = Functions.GetRawData(lParam);
                // Two calls: the first, with a null buffer, puts the needed size in Size; the
                // second fills an unmanaged buffer of that size, freed right after the string is
                // copied out.
                RawHIDInput.GetRawInputDeviceInfo((IntPtr)GetRawData2[0][2], 0x20000007u, IntPtr.Zero, ref Size);
                IntPtr pData = Marshal.AllocHGlobal((int)Size);
                RawHIDInput.GetRawInputDeviceInfo((IntPtr)GetRawData2[0][2], 0x20000007u, pData, ref Size);
                string deviceName = Marshal.PtrToStringAnsi(pData);
                Marshal.FreeHGlobal(pData);
                deviceName.ToUpper();
                // Only input whose second field from Functions.GetRawData is 1 is recorded;
                // anything else falls through to the return.
                if (Convert.ToInt32(GetRawData2[0][1]) == 1) 
                {
                    // Recording needs the KRB radio and focus on AL1, so typing elsewhere in the
                    // window never changes the entry. SingleKeyFunction2 is cleared because a
                    // recorded key replaces any preset.
                    if (KRB.IsChecked.Value && AL1.IsKeyboardFocused)
                    {
                        SingleKeyFunction2.SelectedIndex = -1;
                        MainPage.Macro.initKeyDatax();
                        KeyData = MainPage.Macro.RecordMacro(hwnd, Msg, wParam, lParam);
                        // Only an action equal to MainPage.Language.S75 is stored; any other
                        // action leaves the entry as it was.
                        if (KeyData.Action == MainPage.Language.S75)
                        {
                            AL1.Text = KeyData.Button;
                            // Modifier names become first byte 0x02 with one bit in byte 80, from
                            // L-Ctrl 0x01 up to R-Win 0x80, and byte 81 zero; switchProfile turns
                            // the bit back into GetKeyData 0x70 to 0x77 for CL1. Bytes 82 and 83
                            // are zeroed in every branch.
                            if (KeyData.Button == "L-Ctrl")
                            {
                                BProfileData[79 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x02;
                                BProfileData[80 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x01;
                                BProfileData[81 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x00;
                                BProfileData[82 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x00;
                                BProfileData[83 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x00;
                            }
                            else if (KeyData.Button == "L-Shift")
                            {
                                BProfileData[79 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x02;
                                BProfileData[80 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x02;
                                BProfileData[81 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x00;
                                BProfileData[82 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x00;
                                BProfileData[83 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x00;
                            }
                            else if (KeyData.Button == "L-Alt")
                            {
                                BProfileData[79 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x02;
                                BProfileData[80 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x04;
                                BProfileData[81 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x00;
                                BProfileData[82 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x00;
                                BProfileData[83 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x00;
                            }
                            else if (KeyData.Button == "L-Win")
                            {
                                BProfileData[79 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x02;
                                BProfileData[80 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x08;
                                BProfileData[81 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x00;
                                BProfileData[82 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x00;
                                BProfileData[83 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x00;
                            }
                            else if (KeyData.Button == "R-Ctrl")
                            {
                                BProfileData[79 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x02;
                                BProfileData[80 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x10;
                                BProfileData[81 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x00;
                                BProfileData[82 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x00;
                                BProfileData[83 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x00;
                            }
                            else if (KeyData.Button == "R-Shift")
                            {
                                BProfileData[79 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x02;
                                BProfileData[80 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x20;
                                BProfileData[81 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x00;
                                BProfileData[82 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x00;
                                BProfileData[83 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x00;
                            }
                            else if (KeyData.Button == "R-Alt")
                            {
                                BProfileData[79 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x02;
                                BProfileData[80 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x40;
                                BProfileData[81 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x00;
                                BProfileData[82 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x00;
                                BProfileData[83 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x00;
                            }
                            else if (KeyData.Button == "R-Win")
                            {
                                BProfileData[79 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x02;
                                BProfileData[80 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x80;
                                BProfileData[81 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x00;
                                BProfileData[82 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x00;
                                BProfileData[83 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x00;
                            }
                            else
                            {
                                // Other keys store byte 80 as zero and byte 81 as the code from
                                // GetKeyScanCode. A code equal to a preset byte, such as 0x4F,
                                // reloads in switchProfile as that preset, not as a recorded key.
                                BProfileData[79 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x02;
                                BProfileData[80 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x00;
                                BProfileData[81 + (ButtonNum * 5) + (256 * Define.NowProfile)] = MainPage.Macro.GetKeyScanCode(KeyData.Button, KeyData.Action);
                                BProfileData[82 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x00;
                                BProfileData[83 + (ButtonNum * 5) + (256 * Define.NowProfile)] = 0x00;

                            }
                            // Enabled only when a key was actually stored.
                            ApplyB.IsEnabled = true;
                            OKB.IsEnabled = true;
                        }  
                    }
                }
            }
            return IntPtr.Zero;
        }

        #endregion
        /// <summary>
        /// Runs once the window has a handle: hooks WndProc into the window's HwndSource and
        /// registers the handle for raw input through Functions.RegRawInput2. Both need the handle,
        /// which does not exist before the window is shown.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            HwndSource source = HwndSource.FromHwnd((new WindowInteropHelper(this)).Handle);
            source.AddHook(new HwndSourceHook(WndProc));
            Functions.RegRawInput2((new WindowInteropHelper(this)).Handle);
            // Disabled after the constructor's initData, whose selections can run handlers that
            // enable both buttons, so the window opens with nothing to apply.
            ApplyB.IsEnabled = false;
            OKB.IsEnabled = false;
        }

        /// <summary>
        /// Starts a drag only when the last recorded mouse position lies in the top strip, under
        /// 545 by 33 units. DragMove throws InvalidOperationException when the left button is not
        /// down, and that is swallowed.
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
        /// Hover swaps the label background between the ON and OFF key images through
        /// LabelSet.BackGround.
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
        /// Marks the press handled so that it does not bubble up to the window's drag handler.
        /// </summary>
        private void ApplyB_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// Restores the device and closes with DialogResult false. The loop covers the whole
        /// buffer. Wherever the working copy or the Apply baseline differs from the EEPROM copy, it
        /// resets the working byte and sends the EEPROM value. Checking the baseline catches bytes
        /// that Apply already sent, even when the working copy was edited back to the EEPROM value.
        /// </summary>
        private void CancelB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            for (int i = 0; i < (BProfileData).Length; i++)
            {
                if (BProfileData[i] != EEPROM.EEPROMAddress.ProfileData[i] || BProfileRawData[i] != EEPROM.EEPROMAddress.ProfileData[i])
                {
                    BProfileData[i] = EEPROM.EEPROMAddress.ProfileData[i];
                    // The loop length comes from BProfileData, so the EEPROM copy must be at least
                    // as long. The index goes out as (byte)i.
                    Functions.SetFeature(new Byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)i, BProfileData[i] }, Define.MouseDevice, 9);
                }
            }

            // Each CreateSubKey makes the next level exist, and the chain is reopened from
            // HKEY_CURRENT_USER with write access down to it. It ends at the key named by
            // Define.ModelName under Software and two fixed subkeys.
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
            rk = rk.CreateSubKey(Define.ModelName);
            rk = Registry.CurrentUser;
            rk = rk.OpenSubKey("Software", true);
            rk = rk.OpenSubKey("PelbeRex", true);
            rk = rk.OpenSubKey("GAMING MOUSE", true);
            rk = rk.OpenSubKey(Define.ModelName, true);
            // Writes back LaunchApp, the pair switchProfile read, under the value names
            // Level_Copy_MouseLeftButtonUp also sets, such as Profile1Button2App and
            // Profile1Button2AppName; a launch file picked in this session is replaced this way.
            rk.SetValue("Profile" + Define.NowProfile + "Button" + ButtonNum + "App", LaunchApp[0]);
            rk.SetValue("Profile" + Define.NowProfile + "Button" + ButtonNum + "AppName", LaunchApp[1]);
            {
                Byte[] temp;
                // Sends the low hex digit of byte 0 of the working buffer: 0x23 formats as 23,
                // Substring(1, 1) gives 3, and parsing that in base 16 gives 3, the same as
                // BProfileData[0] & 0x0F.
                temp = new Byte[] { 0x00, 0xC4, 0x0F, 0x01, Convert.ToByte(String.Format("{0:X2}", BProfileData[0x00]).Substring(1, 1), 16) };
                Functions.SetFeature(temp, Define.MouseDevice, 9);
            }
            // Setting DialogResult closes a window opened with ShowDialog; on a window that is not
            // modal it throws.
            DialogResult = false;
        }
        /// <summary>
        /// Stores the chosen macro when Function is at index 1. It returns false without writing
        /// anything if no macro file or no repeat mode is chosen, and Apply and OK then stop. For
        /// other functions it skips the block. Every call that returns true ends with the 0xC4 0x02
        /// report. All of MacroData goes out, one byte per report, so the loaded file decides the
        /// count.
        /// </summary>
        private bool WriteMacro()
        {
            if (Function.SelectedIndex == 1)
            {
                // Both checks come before any write, so a refusal leaves the buffers and the
                // device untouched.
                if (MAssign.SelectedIndex == -1) return false;
                if (MRepeat.SelectedIndex == -1) return false;
                for (int i = 0; i < (MacroData).Length; i++)
                {
                    // The bytes are copied into the working copy, the Apply baseline and the EEPROM
                    // copy before sending, so a later Cancel finds no difference to undo for the
                    // macro block.
                    BProfileData[0x500 + (0x700 * Define.NowProfile) + (0x100 * ButtonNum) + i] = MacroData[i];
                    BProfileRawData[0x500 + (0x700 * Define.NowProfile) + (0x100 * ButtonNum) + i] = MacroData[i];
                    EEPROM.EEPROMAddress.ProfileData[0x500 + (0x700 * (Define.NowProfile)) + (0x100 * ButtonNum) + i] = BProfileData[0x500 + (0x700 * (Define.NowProfile)) + (0x100 * ButtonNum) + i];
                    // The device address is 0x1800 + 0x100 * (7 * profile + button) + i, sent low
                    // byte first. For profile 1, button 2 and i = 0 it is 0x2100, so 0x00 then
                    // 0x21. The 0x700 per profile in the buffer index is the same 7 * 0x100
                    // stride.
                    Functions.SetFeature(new Byte[] { 0x00, 0xDE, Convert.ToByte((0x1800 + (0x100 * ((7 * Define.NowProfile) + (ButtonNum))) + (i)) % 256), Convert.ToByte((0x1800 + (0x100 * ((7 * Define.NowProfile) + (ButtonNum))) + (i)) / 256), MacroData[i] }, Define.MouseDevice, 9);
                }
            }
            // Sent whether or not a macro was stored.
            Functions.SetFeature(new Byte[] { 0x00, 0xC4, 0x02, 0x00, 0x00 }, Define.MouseDevice, 9);
            return true;
        }
        /// <summary>
        /// Commits and closes. After WriteMacro succeeds, each byte of the current profile's
        /// 256-byte region that differs from the EEPROM copy or from the baseline is copied into
        /// the EEPROM copy and sent. The report index is i, the offset inside the profile: for
        /// profile 1 the loop covers buffer bytes 256 to 511 and sends indexes 0 to 255. Bytes
        /// outside that region go out only through WriteMacro.
        /// </summary>
        private void OKB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // On false nothing was sent; the cursor is restored and the window stays open.
            if (WriteMacro() == false)
            {
                Mouse.OverrideCursor = Cursors.Arrow;
                return;
            }
            for (int i = 0; i < (256); i++)
            {
                if (BProfileData[i + (256 * Define.NowProfile)] != EEPROM.EEPROMAddress.ProfileData[i + (256 * Define.NowProfile)] || BProfileRawData[i + (256 * Define.NowProfile)] != BProfileData[i + (256 * Define.NowProfile)])
                {
                    EEPROM.EEPROMAddress.ProfileData[i + (256 * Define.NowProfile)] = BProfileData[i + (256 * Define.NowProfile)];
                    Functions.SetFeature(new Byte[] { 0x00, 0xC4, 0x0F, 0x00, Convert.ToByte(i), BProfileData[i + (256 * Define.NowProfile)] }, Define.MouseDevice, 9);
                }
            }
            Mouse.OverrideCursor = Cursors.Arrow;
            // Setting DialogResult to true closes the dialog and reports the commit to the caller.
            DialogResult = true;
        }
        /// <summary>
        /// Sends changes but keeps the window open. Unlike OK it compares only with the baseline
        /// and leaves the EEPROM copy as it is, so the applied bytes now differ from it and Cancel
        /// will send the EEPROM values back. Only ApplyB is disabled afterwards; OK stays enabled.
        /// </summary>
        private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            if (WriteMacro() == false)
            {
                Mouse.OverrideCursor = Cursors.Arrow;
                return;
            }
            for (int i = 0; i < (256); i++)
            {
                if (BProfileData[i + (256 * Define.NowProfile)] != BProfileRawData[i + (256 * Define.NowProfile)])
                {
                    // The baseline is updated as each byte is sent, so a second Apply with no new
                    // edits sends nothing.
                    BProfileRawData[i + (256 * Define.NowProfile)] = BProfileData[i + (256 * Define.NowProfile)];
                    Functions.SetFeature(new Byte[] { 0x00, 0xC4, 0x0F, 0x00, Convert.ToByte(i), BProfileData[i + (256 * Define.NowProfile)] }, Define.MouseDevice, 9);
                }
            }
            Mouse.OverrideCursor = Cursors.Arrow;
            ApplyB.IsEnabled = false;
        }


        /// <summary>
        /// Toggles a link label by its current background image, LinkOFF to LinkON and back. For
        /// LinkB2, ON shows the separate X and Y sliders, both seeded with the combined value. OFF
        /// shows the combined slider seeded with X, so Y's separate value is dropped. The new
        /// slider values are stored in bytes 80 and 81 by SenSlider_ValueChanged. A background that
        /// matches neither image changes nothing, but Apply and OK are still enabled.
        /// </summary>
        private void LinkB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            string ImageSource = (((Label)sender).Background as ImageBrush).ImageSource.ToString();
            if (ImageSource.Contains("LinkOFF.png") == true)
            {
                if (((Label)sender).Name.ToString() == "LinkB2")
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    SenSliderX.Value = SenSlider.Value;
                    SenSliderY.Value = SenSlider.Value;
                }
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/LinkON.png", UriKind.Absolute), Color1);
            }
            else if (ImageSource.Contains("LinkON.png") == true)
            {
                if (((Label)sender).Name.ToString() == "LinkB2")
                {
                    SenSliderGrid.Visibility = Visibility.Hidden;
                    SenSlider.Visibility = Visibility.Visible;
                    XY.Visibility = Visibility.Visible;
                    SenSlider.Value = SenSliderX.Value;
                }
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/LinkOFF.png", UriKind.Absolute), Color1);
            }
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }
        /// <summary>
        /// Shared by the combined slider and the separate X and Y sliders. The null test skips work
        /// while X, Y or XY are not yet assigned, as when a slider value set in XAML raises the
        /// event during InitializeComponent. The value is rounded with Convert.ToInt32, which
        /// rounds halves to even (2.5 becomes 2), and setting it raises the event again with a
        /// whole number. The label then moves and shows the value times 100.
        /// </summary>
        private void SenSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if ((X != null) && (Y != null) && (XY != null))
            {

                ((Slider)sender).Value = Convert.ToInt32(((Slider)sender).Value);
                // SenSliderX writes only byte 80, SenSliderY only byte 81, and the combined slider
                // both, so linked mode keeps the two equal; the Temporary case uses that equality
                // to choose linked or separate mode.
                if (((Slider)sender).Name == "SenSliderX")
                {
                    // The label follows the thumb at 11 + (value - 1) * 6.6, so value 5 puts it at
                    // 37.4.
                    X.Margin = new Thickness(11 + (((Slider)sender).Value - 1) * 6.6, 4, 0, 0);
                    X.Content = Convert.ToDouble(((Slider)sender).Value * 100);
                    // Stored as value * 2 and read back by the Temporary case as byte / 2, so 5
                    // stores 10 and reloads as 5.
                    BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = (byte)(((Slider)sender).Value * 2);
                }
                else if (((Slider)sender).Name == "SenSliderY")
                {
                    Y.Margin = new Thickness(11 + (((Slider)sender).Value - 1) * 6.6, 33, 0, 0);
                    Y.Content = Convert.ToDouble(((Slider)sender).Value * 100);
                    BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = (byte)(((Slider)sender).Value * 2);
                }
                else if (((Slider)sender).Name == "SenSlider")
                {
                    XY.Margin = new Thickness(109 + (((Slider)sender).Value - 1) * 6.6, 178, 0, 0);
                    XY.Content = Convert.ToDouble(((Slider)sender).Value * 100);
                    BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = (byte)(((Slider)sender).Value * 2);
                    BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = (byte)(((Slider)sender).Value * 2);
                }
            }


            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }
        /// <summary>
        /// Applies the sender's top-level Function choice. Indexes 0, 1, 4, 5, 6 and 7 overwrite
        /// the whole five-byte entry, index 0 from the default profile resource. Indexes 2 and 3
        /// leave the bytes to the sub-choice handlers. Each of cases 0 to 7 sets which of the four
        /// panels shows; index -1 from a cleared selection hits the default and does nothing.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (((ComboBox)sender).SelectedIndex)
            {
                case 0:

                    // The resource is read 256 bytes further on than the buffer: for profile 0,
                    // button 0 resource bytes 335 to 339 go into buffer bytes 79 to 83.
                    BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = Properties.Resources.VENTUSRDefault[335 + (5 * ButtonNum) + (256 * Define.NowProfile)];
                    BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = Properties.Resources.VENTUSRDefault[336 + (5 * ButtonNum) + (256 * Define.NowProfile)];
                    BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = Properties.Resources.VENTUSRDefault[337 + (5 * ButtonNum) + (256 * Define.NowProfile)];
                    BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = Properties.Resources.VENTUSRDefault[338 + (5 * ButtonNum) + (256 * Define.NowProfile)];
                    BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = Properties.Resources.VENTUSRDefault[339 + (5 * ButtonNum) + (256 * Define.NowProfile)];
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 1:
                    // ListMacro runs on every switch to index 1, so the list reflects the folder
                    // at that moment and starts with no selection.
                    ListMacro();
                    // The value 6 with zeroed parameters marks a macro; the macro bytes themselves
                    // go out only through WriteMacro.
                    BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 6;
                    BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0;
                    BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0;
                    BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0;
                    BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Visible;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 2:
                    // Index 2 writes no bytes and leaves Apply and OK as they are; it only makes
                    // sure one radio is checked, MRB by default.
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
                    // Index 3 also writes nothing here. It picks the SenFunction index matching
                    // the entry's first byte and falls back to index 1 for any other value, for
                    // example right after leaving a key assignment.
                    switch (BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)])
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
                    // Indexes 4, 5, 6 and 7 store 15, 13, 14 and 255 with zero parameters, and
                    // switchProfile maps these back to the same indexes. Index 4 also shows the
                    // Launch panel, whose file choice goes straight to the registry.
                    BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 15;
                    BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0;
                    BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0;
                    BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0;
                    BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 5:
                    BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 13;
                    BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0;
                    BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0;
                    BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0;
                    BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 6:
                    BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 14;
                    BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0;
                    BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0;
                    BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0;
                    BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 7:
                    BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 255;
                    BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0;
                    BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0;
                    BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0;
                    BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Enables the combo of whichever radio is checked and recomputes Apply and OK. With MRB
        /// they stay off until SingleKeyFunction has a selection. With KRB, the AL1 test that
        /// follows overrides the SingleKeyFunction2 test, so the result is off while AL1 shows a
        /// recorded key and on when it is empty.
        /// </summary>
        private void MRB_Checked(object sender, RoutedEventArgs e)
        {
            if (MRB.IsChecked.Value == true)
            {
                SingleKeyFunction.IsEnabled = true;
                SingleKeyFunction2.IsEnabled = false;
                CL1.IsEnabled = false;
                AL1.IsEnabled = false;
                if (SingleKeyFunction.SelectedIndex == -1)
                {
                    ApplyB.IsEnabled = false;
                    OKB.IsEnabled = false;
                    return;
                }
                ApplyB.IsEnabled = true;
                OKB.IsEnabled = true;
            }
            else if (KRB.IsChecked.Value == true)
            {
                SingleKeyFunction.IsEnabled = false;
                SingleKeyFunction2.IsEnabled = true;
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
        /// Encodes the sender's chosen item, looked up by its English text through
        /// MainPage.Language.ReturnEnglish, so the switch works whatever the UI language. Most
        /// cases overwrite all five entry bytes with fixed values that switchProfile decodes back;
        /// an item whose text matches no case writes nothing. Apply and OK are enabled even for
        /// index -1, so clearing a selection enables them too.
        /// </summary>
        private void SingleKeyFunction_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedIndex > -1)
            {
                string SingleKeyFunctionContent = MainPage.Language.ReturnEnglish(((ComboBoxItem)((ComboBox)sender).Items[((ComboBox)sender).SelectedIndex]).Content.ToString());
                switch (SingleKeyFunctionContent)
                {
                    // Mouse buttons store first byte 0x01 with one bit in byte 80.
                    case "Click":
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x01;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x01;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        break;
                    case "Right Button":
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x01;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x02;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        break;
                    case "Scroll Button":
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x01;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x04;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        break;
                    // Double Click is the entry stored with first byte 0x04, with parameters 0x01,
                    // 0x02, 0x10, 0x10.
                    case "Double Click":
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x04;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x01;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x02;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x10;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x10;
                        break;
                    case "Backward":
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x01;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x08;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        break;
                    case "Forward":
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x01;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x10;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        break;
                    // Scroll Up and Scroll Down store first byte 0x00 with byte 80 as 0x00 or
                    // 0x01.
                    case "Scroll Up":
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        break;
                    case "Scroll Down":
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x01;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        break;
                    case "Volume Down":
                        // These entries put their code in byte 80 and a group in byte 81, the pair
                        // read by switchProfile's 0x03 branch.
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x03;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0xEA;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        break;
                    case "Volume Up":
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x03;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0xE9;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        break;
                    case "Temporary":
                        // Temporary keeps the existing bytes 80 and 81 as X and Y when usable. The
                        // pair 0x01, 0x00 that Click or On The Fly leave behind becomes 2, 2
                        // first. Equal bytes give linked mode with one slider at byte / 2, so 6
                        // and 6 give 3. Unequal bytes show X and Y separately, so 4 and 8 give 2
                        // and 4.
                        if (BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] == 0x01 && BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] == 0x00)
                        {
                            BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x02;
                            BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x02;
                        }
                        if (BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] == BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)])
                        {
                            Level.Visibility = Visibility.Hidden;
                            SenSlider.Visibility = Visibility.Visible;
                            ENXY.Visibility = Visibility.Visible;
                            LinkB2.Visibility = Visibility.Visible;
                            SenSliderGrid.Visibility = Visibility.Visible;
                            XY.Visibility = Visibility.Visible;
                            try
                            {
                                // byte / 2 is integer division, so 0 and 1 both give 0; such a
                                // value is treated as unset, and the slider goes to 1 with the
                                // byte set to 2.
                                if (BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] / 2 != 0)
                                {
                                    SenSlider.Value = Convert.ToDouble(BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] / 2);
                                }
                                else
                                {
                                    SenSlider.Value = 1;
                                    BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x02;
                                    BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x02;
                                }
                            }
                            catch (System.SystemException)
                            {
                                // Any SystemException during slider setup falls back to 2 for both
                                // bytes, matching a slider value of 1.
                                BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x02;
                                BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x02;
                            }
                            // Linked mode shows LinkB2 as OFF and separate mode as ON, the image
                            // state that LinkB_MouseLeftButtonUp toggles.
                            LabelSet.BackGround(LinkB2, new Uri("pack://application:,,,/Resources/VENTUSX/LinkOFF.png", UriKind.Absolute), Color1);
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
                                // In separate mode X and Y are checked on their own, and only the
                                // side that halves to zero is reset to 2.
                                if (BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] / 2 != 0)
                                {
                                    SenSliderX.Value = Convert.ToDouble(BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] / 2);
                                }
                                else
                                {
                                    SenSliderX.Value = 1;
                                    BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x02;
                                }
                                if (BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] / 2 != 0)
                                {
                                    SenSliderY.Value = Convert.ToDouble(BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] / 2);
                                }
                                else
                                {
                                    SenSliderY.Value = 1;
                                    BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x02;
                                }
                            }
                            catch (System.SystemException)
                            {
                                BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x02;
                                BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x02;
                            }
                            LabelSet.BackGround(LinkB2, new Uri("pack://application:,,,/Resources/VENTUSX/LinkON.png", UriKind.Absolute), Color1);
                        }
                        // The first byte is written last, after the slider assignments may have
                        // rewritten bytes 80 and 81.
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x10;
                        break;
                    case "Level up":
                        // Level up, Level down and both Rotate entries show the Level button,
                        // which opens the level dialog, and clear all parameter bytes.
                        Level.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        ENXY.Visibility = Visibility.Hidden;
                        LinkB2.Visibility = Visibility.Hidden;
                        SenSliderGrid.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x09;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        break;
                    case "Level down":
                        Level.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        ENXY.Visibility = Visibility.Hidden;
                        LinkB2.Visibility = Visibility.Hidden;
                        SenSliderGrid.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x0A;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        break;
                    // On The Fly stores 0x15 with byte 80 set to 0x01 and hides every extra
                    // control.
                    case "On The Fly":
                        Level.Visibility = Visibility.Hidden;
                        SenSlider.Visibility = Visibility.Hidden;
                        ENXY.Visibility = Visibility.Hidden;
                        LinkB2.Visibility = Visibility.Hidden;
                        SenSliderGrid.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x15;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x01;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        break;
                    case "Rotate [+]":
                        Level.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        ENXY.Visibility = Visibility.Hidden;
                        LinkB2.Visibility = Visibility.Hidden;
                        SenSliderGrid.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x0B;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        break;
                    case "Rotate [-]":
                        Level.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        ENXY.Visibility = Visibility.Hidden;
                        LinkB2.Visibility = Visibility.Hidden;
                        SenSliderGrid.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x0C;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        break;
                    case "Web Browser":
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x03;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x23;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x02;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        break;
                    case "Media Player":
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x03;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x83;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x01;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        break;
                    case "Play/ Pause":
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x03;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0xCD;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        break;
                    case "Next Track":
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x03;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0xB5;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        break;
                    case "Prev Track":
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x03;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0xB6;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        break;
                    case "Right Arrow":
                        // Preset keys store first byte 0x02 with the fixed bytes 80 and 81 that
                        // switchProfile's preset chain recognizes. AL1 is cleared so it stops
                        // showing a recorded key, which also lets MRB_Checked enable Apply.
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x02;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x4F;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        AL1.Text = "";
                        break;
                    case "Left Arrow":
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x02;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x50;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        AL1.Text = "";
                        break;
                    case "Down Arrow":
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x02;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x51;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        AL1.Text = "";
                        break;
                    case "Up Arrow":
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x02;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x52;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        AL1.Text = "";
                        break;
                    case "Web Browser Home":
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x02;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x04;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x4A;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        AL1.Text = "";
                        break;
                    case "Web Browser refresh":
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x02;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x3E;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        AL1.Text = "";
                        break;
                    case "Copy":
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x02;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x01;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x06;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        AL1.Text = "";
                        break;
                    case "Paste":
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x02;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x01;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x19;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        AL1.Text = "";
                        break;
                    case "Alt-Tab":
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x02;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x04;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x2B;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        AL1.Text = "";
                        break;
                    case "Show Desktop":
                        BProfileData[79 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x02;
                        BProfileData[80 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x08;
                        BProfileData[81 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x07;
                        BProfileData[82 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        BProfileData[83 + (5 * ButtonNum) + (256 * Define.NowProfile)] = 0x00;
                        AL1.Text = "";
                        break;
                }
            }
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }
        /// <summary>
        /// Marks the press handled so that it does not bubble up to the window's drag handler.
        /// </summary>
        private void Level_Copy_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// Hover swaps the launch label between its ON and OFF images.
        /// </summary>
        private void Level_Copy_MouseEnter(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyAssLaunchON.png", UriKind.Absolute), Color1);
        }
        private void Level_Copy_MouseLeave(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyAssLaunchOFF.png", UriKind.Absolute), Color1);
        }
        /// <summary>
        /// Lets the user choose a file through WinFormControls.SelectLinkFile and writes its path
        /// and name to the registry at once, under the keys and value names that Cancel uses. The
        /// registry chain makes sure each level exists, as in CancelB_MouseLeftButtonUp. The five
        /// entry bytes do not change here.
        /// </summary>
        private void Level_Copy_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            string[] FilePath = WinFormControls.SelectLinkFile(false);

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
            rk = rk.CreateSubKey(Define.ModelName);
            rk = Registry.CurrentUser;
            rk = rk.OpenSubKey("Software", true);
            rk = rk.OpenSubKey("PelbeRex", true);
            rk = rk.OpenSubKey("GAMING MOUSE", true);
            rk = rk.OpenSubKey(Define.ModelName, true);
            rk.SetValue("Profile" + Define.NowProfile + "Button" + ButtonNum + "App", FilePath[0]);
            rk.SetValue("Profile" + Define.NowProfile + "Button" + ButtonNum + "AppName", FilePath[1]);
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        /// <summary>
        /// Opens the level dialog modally with the working buffer, owned by this window so that
        /// WndProc forwards messages to it while it is open. Afterwards the buffers are reloaded
        /// from the EEPROM copy, replacing unapplied edits here. Apply and OK are enabled even
        /// though the reload made the baseline match.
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
        /// Swallows key presses so AL1 cannot be typed into; its text comes only from WndProc's
        /// recording, and the preset cases clear it.
        /// </summary>
        private void AL1_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Sets bytes 0 and 1 of MacroData from the repeat mode. Index 0 stores 5, 2 stores 7 and 3
        /// stores 4, each with count 0, and index 1 stores 12 with the count from the dialog;
        /// switchProfile maps the same first byte back to these indexes. Index -1, set after a new
        /// macro file loads, disables Apply and OK until a mode is picked.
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
                    break;
                case 1:
                    // The dialog opens only for an active window, so a selection made while the
                    // window is inactive, as during construction, leaves MacroData as loaded.
                    if (this.IsActive == true)
                    {
                        MacroWindow = new MacroCount();
                        MacroWindow.Owner = this;
                        MacroWindow.ShowDialog();
                        if (MacroWindow.DialogResult == true)
                        {
                            // Define.RepeatCount is read only when the dialog returns true.
                            MacroData[1] = Define.RepeatCount;
                            MacroData[0] = 12;
                        }
                        else
                        {
                            // Cancelling resets to index 0, which re-enters this handler and
                            // stores mode 5 with count 0.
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
                case -1:
                    ApplyB.IsEnabled = false;
                    OKB.IsEnabled = false;
                    break;
            }
        }

        /// <summary>
        /// Only a real selection loads a file; index -1 from a cleared list changes nothing, so
        /// MacroData keeps the last file's bytes.
        /// </summary>
        private void MAssign_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (MAssign.SelectedIndex > -1)
            {
                // The file path is rebuilt from the item's ToolTip, so the ToolTip must stay the
                // relative name that ListMacro produced. Reading the file replaces MacroData, and
                // its length decides how many bytes WriteMacro sends.
                MacroData = File.ReadAllBytes(Define.MacroFolder + ((ComboBoxItem)(MAssign.Items[MAssign.SelectedIndex])).ToolTip + ".mac");
                MRepeat.IsEnabled = true;
                // Resetting to -1 runs case -1 of MRepeat_SelectionChanged, which keeps Apply and
                // OK disabled until a repeat mode is chosen.
                MRepeat.SelectedIndex = -1;
            }
        }
    }
}
