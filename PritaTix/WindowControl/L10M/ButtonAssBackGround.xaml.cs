/*
 * Edits what one mouse button does in the current profile. It works on a private copy of a profile
 * byte array in which each button owns one type byte and four parameter bytes. The constructor
 * copies the array, and switchProfile decodes the button's bytes into combo boxes, radio buttons
 * and panels. The selection, slider, link and raw-keyboard handlers then write new values back
 * into the copy. Apply sends only the bytes that differ from the last-sent snapshot as feature
 * reports, OK stores the copy into EEPROM.EEPROMAddress.ProfileData and closes, and Cancel resends
 * whatever differs from that shared array. When the macro category is chosen, WriteMacro streams
 * the macro bytes before Apply or OK touch the profile bytes.
 */
using System;
using System.Collections;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interop;
using System.IO;
using Microsoft.Win32;

namespace PritaTix.WindowControl.L10M
{
    /// <summary>
    /// ButtonAssBackGround.xaml 的互動邏輯
    /// </summary>
    /// 
    public partial class ButtonAssBackGround : Window
    {
        /// <summary>
        /// BProfileData is the working copy that the handlers edit. BProfileRawData holds the bytes
        /// as last loaded or last sent by Apply, so Apply can send only the offsets that changed.
        /// initData replaces both with fresh copies, so edits never reach the array the caller
        /// passed in until OK copies them into the shared EEPROM array.
        /// </summary>
        private byte[] BProfileData, BProfileRawData;
        /// <summary>
        /// Index of the button being edited. It selects the single type byte (one per button) and
        /// the four-byte parameter group (four per button) in every offset below, and the 256-byte
        /// macro slot in WriteMacro.
        /// </summary>
        private int ButtonNum;
        /// <summary>
        /// Base offsets inside an 80-byte profile block: entry 0 for the per-button type bytes,
        /// entries 1 to 4 for the four parameter bytes. The type byte is at B1Byte[0] + ButtonNum +
        /// 80 * NowProfile and parameter k at B1Byte[k] + 4 * ButtonNum + 80 * NowProfile. For
        /// ButtonNum 2 in profile 1 that is 96 for the type and 113 to 116 for the parameters. With
        /// ButtonNum up to 10, the type bytes span 14 to 24 and the parameters 25 to 68, inside one
        /// block.
        /// </summary>
        private int[] B1Byte = new int[] { 14, 25, 26, 27, 28 };
        /// <summary>
        /// Modal child windows opened by Level_MouseLeftButtonUp and MRepeat_SelectionChanged with
        /// this window as Owner. That ownership is what lets WndProc forward messages to them
        /// through OwnedWindows.
        /// </summary>
        private Window LevelSet, MacroWindow;
        /// <summary>
        /// Last pointer position relative to the window, updated by Window_MouseMove.
        /// Window_MouseLeftButtonDown reads it instead of the press position to decide whether to
        /// start a drag.
        /// </summary>
        private Point WindowMouseXY = new Point(0, 0);
        /// <summary>
        /// White brush passed as the colour argument to each LabelSet.BackGround call when a
        /// label's image is swapped.
        /// </summary>
        private SolidColorBrush Color1 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        /// <summary>
        /// Result of the last raw-input recording in WndProc. Its Button text decides which bytes
        /// are written and is shown in AL1.
        /// </summary>
        private MainPage.Macro.Macrox KeyData = new MainPage.Macro.Macrox();
        /// <summary>
        /// Index 0 goes to the ...App registry value and index 1 to ...AppName when Cancel runs. It
        /// starts as two empty strings until switchProfile fills it from RunApp.
        /// </summary>
        private string[] LaunchApp = new string[2] { "", "" };
        /// <summary>
        /// Buffer streamed by WriteMacro. Bytes 0 and 1 are the repeat code and count set by
        /// MRepeat_SelectionChanged, and bytes 2 and 3 come from the chosen file. Bytes 5 to 52 and
        /// 40 to 247 are sent as macro body data. The 292-byte default array is replaced whole when
        /// a .mac file is picked.
        /// </summary>
        private byte[] MacroData = new byte[292];

        /// <summary>
        /// Hands MainG's children to Functions.PathUIString. It needs the tree that
        /// InitializeComponent builds, so the constructor calls it only after that.
        /// </summary>
        private void PathUIString()
        {
            MainPage.Functions.PathUIString(MainG.Children);
        }
        
        /// <summary>
        /// Data is the whole profile byte array and Num the button index. Order matters: the
        /// controls must exist before PathUIString and switchProfile touch them. ButtonNum must
        /// also be set before initData, because every offset that switchProfile reads is computed
        /// from it.
        /// </summary>
        public ButtonAssBackGround(byte[] Data, int Num)
        {
            this.InitializeComponent();
            PathUIString();
            ButtonNum = Num;
  
            // initData copies Data, so the caller's array is not changed by anything this window
            // edits.
            initData(Data);
        }

        /// <summary>
        /// Rebuilds MAssign from every .mac file under MacroFolder, subfolders included. Each item
        /// shows the folder-relative name without extension, passed through SmallerString with a
        /// limit of 28. The unshortened relative name is kept in ToolTip.
        /// </summary>
        private void ListMacro()
        {
            // Clearing first keeps repeated calls from adding duplicates. It also drops the
            // current selection, which raises MAssign_SelectionChanged with -1 and leaves
            // MacroData as it was.
            MAssign.Items.Clear();
            string[] Files;
            ComboBoxItem myComboBoxItem;

            // GetFiles returns full paths. With AllDirectories a macro in a subfolder keeps that
            // folder in its relative name, for example sub\name.
            Files = System.IO.Directory.GetFiles(MainPage.Define.MacroFolder, "*.mac", System.IO.SearchOption.AllDirectories);
            for (int i = 0; Files.Length > i; i++)
            {
                myComboBoxItem = new ComboBoxItem();
                myComboBoxItem.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                myComboBoxItem.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                myComboBoxItem.Width = 210;
                myComboBoxItem.Height = 25;
                myComboBoxItem.MaxWidth = 210;
                myComboBoxItem.MinHeight = 25;
                myComboBoxItem.MaxWidth = 210;
                myComboBoxItem.MinHeight = 25;
                myComboBoxItem.Style = (Style)(TryFindResource("TtComboBoxItemII"));
                myComboBoxItem.FontSize = 14;
                // Content is the text that switchProfile compares with the macro name from
                // L10MGetMacro, so a stored name is only found again when it equals this shortened
                // form.
                myComboBoxItem.Content = MainPage.Functions.SmallerString(Files[i].Replace("\\\\", "\\").Replace(MainPage.Define.MacroFolder, "").Replace(".mac", ""), 28);
                // Unlike Content, the tooltip is not shortened, so it still names the file exactly
                // when MAssign_SelectionChanged rebuilds the path.
                myComboBoxItem.ToolTip = Files[i].Replace("\\\\", "\\").Replace(MainPage.Define.MacroFolder, "").Replace(".mac", "");

                MAssign.Items.Add(myComboBoxItem);
                myComboBoxItem = null;
            }
        }

        /// <summary>
        /// Decodes the button's type byte and parameters from BProfileData into UI state. Function
        /// picks the category, MRB or KRB picks mouse or key mode, and SingleKeyFunction,
        /// SingleKeyFunction2, SenFunction and MRepeat pick the entry. Cases that show a panel hide
        /// the other three. It is the reverse of the byte writes in the selection handlers, so a
        /// new code written there needs a matching case here or it lands on Function index 6.
        /// </summary>
        private void switchProfile()
        {
            // Clearing every selection first means a code with no matching case leaves the combo
            // empty instead of showing the previous button's choice. CL1 and AL1 are cleared for
            // the same reason.
            Function.SelectedIndex = -1;
            SenFunction.SelectedIndex = -1;
            SingleKeyFunction.SelectedIndex = -1;
            CL1.Content = "";
            AL1.Text = "";

            // For ButtonNum 0 in profile 0 this reads offset 14. Parameters 1 and 2 are then
            // offsets 25 and 26.
            switch (BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile])
            {
                // Type 0: parameter 1 is 0 or 1, the values the Scroll Up and Scroll Down cases
                // write, and selects index 6 or 7. Any other value leaves SingleKeyFunction empty.
                case 0:
                    switch (BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile])
                    {
                        case 0:
                            SingleKeyFunction.SelectedIndex = 6;
                            break;
                        case 1:
                            SingleKeyFunction.SelectedIndex = 7;
                            break;
                    }
                    MRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    SingleKey.Visibility = System.Windows.Visibility.Visible;
                    SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;
                // Type 1 holds a mouse-button mask in parameter 1. The masks 1, 2, 4, 8 and 16 map
                // to indexes 0, 1, 2, 4 and 5, matching the Click, Right Button, Scroll Button,
                // Backward and Forward writes. Index 3 is reached through type 4 instead. A
                // combined mask such as 3 hits the default branch and leaves the selection empty.
                case 1:
                    switch (BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile])
                    {
 
                        case 1:
                            SingleKeyFunction.SelectedIndex = 0;
                            break;
                        case 2:
                            SingleKeyFunction.SelectedIndex = 1;
                            break;
                        case 4:
                            SingleKeyFunction.SelectedIndex = 2;
                            break;
                        case 8:
                            SingleKeyFunction.SelectedIndex = 4;
                            break;
                        case 16:
                            SingleKeyFunction.SelectedIndex = 5;
                            break;
                        default:
                            break;
                    }
                    MRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    SingleKey.Visibility = System.Windows.Visibility.Visible;
                    SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;
                // Type 2 is a keyboard key: parameter 1 holds modifier bits and parameter 2 the
                // key code. Known preset pairs are tested first and select SingleKeyFunction2.
                // Anything else falls through to the name shown in CL1.
                case 2:
                    KRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    SingleKey.Visibility = System.Windows.Visibility.Visible;
                    SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;

                    // The first five tests look only at parameter 2, so 79 with any modifier bits
                    // still selects index 0. The later tests also require an exact modifier. For
                    // example, parameter 2 = 6 with parameter 1 = 1 is the pair the Copy case
                    // writes and selects index 6.
                    if (BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] == 79)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 0;
                    }
                    else if (BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] == 80)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 1;
                    }
                    else if (BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] == 81)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 2;
                    }
                    else if (BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] == 82)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 3;
                    }
                    else if (BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] == 62)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 5;
                    }
                    else if (BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] == 74 & BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] == 4)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 4;
                    }
                    else if (BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] == 6 & BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] == 1)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 6;
                    }
                    else if (BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] == 25 & BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] == 1)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 7;
                    }
                    else if (BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] == 43 & BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] == 4)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 8;
                    }
                    else if (BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] == 7 & BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] == 8)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 9;
                    }
                    else
                    {
                        // Fallback display driven by parameter 1. With no modifier, the key code
                        // in parameter 2 is looked up. With one modifier bit, the name comes from
                        // GetKeyData for codes 0x70 to 0x77 in bit order (bit 0x01 to 0x70 up to
                        // 0x80 to 0x77), and parameter 2 is not shown. A mix of bits such as 0x03
                        // matches no case, so CL1 stays empty.
                        switch (BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile])
                        {
                            // single key
                            case 0:
                                // Only the first entry of GetKeyData's array is put into CL1.
                                string[] skd = MainPage.Macro.GetKeyData(BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile]);
                                CL1.Content = skd[0];
                                break;
                            // ctrl
                            case 1:
                                string[] ctrl = MainPage.Macro.GetKeyData(0x70);
                                CL1.Content = ctrl[0];
                                break;
                            // shift
                            case 2:
                                string[] shift = MainPage.Macro.GetKeyData(0x71);
                                CL1.Content = shift[0];
                                break;
                            // alt
                            case 4:
                                string[] alt = MainPage.Macro.GetKeyData(0x72);
                                CL1.Content = alt[0];
                                break;
                            // win
                            case 8:
                                string[] win = MainPage.Macro.GetKeyData(0x73);
                                CL1.Content = win[0];
                                break;
                            // R ctrl
                            case 0x10:
                                string[] rctrl = MainPage.Macro.GetKeyData(0x74);
                                CL1.Content = rctrl[0];
                                break;
                            // R shift
                            case 0x20:
                                string[] rshift = MainPage.Macro.GetKeyData(0x75);
                                CL1.Content = rshift[0];
                                break;
                            // R alt
                            case 0x40:
                                string[] ralt = MainPage.Macro.GetKeyData(0x76);
                                CL1.Content = ralt[0];
                                break;
                            // R win
                            case 0x80:
                                string[] rwin = MainPage.Macro.GetKeyData(0x77);
                                CL1.Content = rwin[0];
                                break;
                        }
                    }
                    break;
                // Type 3: parameter 2 is tested first and parameter 1 inside it, so the pair works
                // as one code with parameter 2 as the high byte. For example, 0x23 with 0x02 (as
                // Web Browser writes) selects index 10, and 0xE9 with 0 (Volume Up) selects index
                // 8. Pairs not listed leave SingleKeyFunction empty.
                case 3:
                    switch (BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile])
                    {
                        case 0:
                            switch (BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile])
                            {
                                case 234:
                                    SingleKeyFunction.SelectedIndex = 9;
                                    break;
                                case 233:
                                    SingleKeyFunction.SelectedIndex = 8;
                                    break;
                                case 181:
                                    SingleKeyFunction.SelectedIndex = 13;
                                    break;
                                case 182:
                                    SingleKeyFunction.SelectedIndex = 14;
                                    break;
                                case 205:
                                    SingleKeyFunction.SelectedIndex = 12;
                                    break;
                            }
                            break;
                        case 1:
                            switch (BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile])
                            {
                                case 0x83:
                                    SingleKeyFunction.SelectedIndex = 11;
                                    break;
                            }
                            break;
                        case 2:
                            switch (BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile])
                            {
                                case 0x23:
                                    SingleKeyFunction.SelectedIndex = 10;
                                    break;
                            }
                            break;
                    }
                    MRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    SingleKey.Visibility = System.Windows.Visibility.Visible;
                    SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;
  
                // Type 4 is what the Double Click case writes. Its parameters are not checked, so
                // any type-4 entry shows index 3.
                case 4:
                    MRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    SingleKeyFunction.SelectedIndex = 3;
                    SingleKey.Visibility = System.Windows.Visibility.Visible;
                    SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;

                    break;
                // Type 6 is a macro. The name and repeat code come from L10MGetMacro, not from
                // BProfileData, and the wait cursor covers that call and the search below.
                case 6:
                    Function.SelectedIndex = 1;
                    this.Cursor = Cursors.Wait;

                    // Entry 0 is the macro name compared with the items' shortened text. Entry 1
                    // is parsed as the repeat code.
                    string[] MacroInfo = MainPage.Functions.L10MGetMacro(MainPage.Define.NowProfile, ButtonNum);

                    // Only items already in MAssign can match. When none does, the loop ends
                    // without changing MAssign's selection.
                    for (int i2 = 0; MAssign.Items.Count > i2; i2++)
                    {
                        if (((ComboBoxItem)MAssign.Items[i2]).Content.ToString() == MacroInfo[0])
                        {
                            MAssign.SelectedIndex = i2;
                            break;
                        }
                    }
                    // Maps the repeat code back as the reverse of MRepeat_SelectionChanged: 5 to
                    // 0, 0x0C to 1, 7 to 2 and 4 to 3, with unknown codes shown as 0. A null
                    // string converts to 0 and shows index 0. A non-numeric string, or a result
                    // with fewer than two entries, throws; the throw is swallowed and MRepeat
                    // keeps its current selection.
                    try
                    {
                        switch (Convert.ToInt32(MacroInfo[1]))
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
                            case 0x0c:
                                MRepeat.SelectedIndex = 1;
                                break;
                            default:
                                MRepeat.SelectedIndex = 0;
                                break;
                        }
                    }
                    catch (SystemException) { }

                    // Setting Cursor to null returns the window to its inherited cursor, even if
                    // the lookup threw something other than a SystemException before this point.
                    this.Cursor = null;
                    break;
                // Types 9, 0x0A, 0x0B, 0x0C, 0x10 and 0x15 are written by Level up, Level down,
                // Rotate [+], Rotate [-], Temporary and On The Fly. They select SenFunction 1, 2,
                // 4, 5, 0 and 3 and show SenGrid.
                case 9:
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 1;
                    SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    SenGrid.Visibility = System.Windows.Visibility.Visible;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;            
                case 0x0a:
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 2;
                    SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    SenGrid.Visibility = System.Windows.Visibility.Visible;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case 0x0b:
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 4;
                    SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    SenGrid.Visibility = System.Windows.Visibility.Visible;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case 0x0c:
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 5;
                    SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    SenGrid.Visibility = System.Windows.Visibility.Visible;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case 0x10:
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 0;
                    SenGrid.Visibility = System.Windows.Visibility.Visible;
                    SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case 0x15:
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 3;
                    SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    SenGrid.Visibility = System.Windows.Visibility.Visible;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;
                // 0x0D and 0x0F are written by Function cases 5 and 4 and simply select those
                // indexes again without touching the panels.
                case 0x0d:
                    Function.SelectedIndex = 5;
                    break;
                case 0x0f:
                    Function.SelectedIndex = 4;
                    break;
                // Everything else lands on index 6, including the 0xFF that Function case 6 writes
                // and the 255 defaults of Function case 0.
                default:
                    Function.SelectedIndex = 6;
                    break;
            }
            // Kept so that Cancel can write these two values back to the registry.
            LaunchApp = MainPage.Functions.RunApp(MainPage.Define.NowProfile, ButtonNum, false, MainPage.Define.ModelName);
        }

        /// <summary>
        /// Allocates two new arrays of Data's length and copies Data into both, so the working copy
        /// and the applied snapshot start equal and neither shares storage with the source. It is
        /// called from the constructor, from WndProc for notification 420 and after the level
        /// dialog. Each call discards unapplied edits and re-runs switchProfile.
        /// </summary>
        private void initData(byte[] Data)
        {
            BProfileData = new byte[Data.Length];
            BProfileRawData = new byte[Data.Length];

            for (int i = 0; Data.Length > i; i++)
            {
                BProfileData[i] = Data[i];
                BProfileRawData[i]= Data[i];
            }
            switchProfile();
        }

        /// <summary>
        /// Hook on this window's message loop, installed in Window_Loaded. Message id 0xFF brings
        /// two kinds of traffic here: posts with wParam 420 or 676, and raw input, which is only
        /// acted on while key mode is checked. Every path returns IntPtr.Zero without setting
        /// handled, so WPF keeps processing each message.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            string hex;
            ArrayList[] rawdata;
            uint pcbSize = 0;
            IntPtr pData;

            if (Msg == 0xff)
            {
                hex = String.Format("{0:X8}", (int)lParam);
                switch ((int)wParam)
                {
                    // 420 first reloads from the shared EEPROM array, then, like 676, forwards the
                    // same message to the first owned window (an open LevelSetting or MacroCount
                    // dialog) and stops. PostMessage only queues the message and does not wait for
                    // it.
                    case 420:
                        // initData copies the shared array again, so edits not yet applied here
                        // are replaced by its contents.
                        initData(EEPROM.EEPROMAddress.ProfileData);
                        if (OwnedWindows.Count > 0) { MainPage.NativeMethods.PostMessage((new WindowInteropHelper(OwnedWindows[0])).Handle, 0xff, wParam, lParam); }
                        return IntPtr.Zero;
                    case 676:
                        if (OwnedWindows.Count > 0) { MainPage.NativeMethods.PostMessage((new WindowInteropHelper(OwnedWindows[0])).Handle, 0xff, wParam, lParam); }
                        return IntPtr.Zero;
                }
            }

            // Reached for 0xFF messages with any other wParam. GetRawData decodes lParam into
            // records, and the third field of the first record is passed on as the device handle.
            if (Msg == 0xff)
            {
                rawdata = MainPage.Functions.GetRawData(lParam);
                // Called twice: first with a null buffer so that pcbSize receives the needed size,
                // then with a block of that size from the unmanaged heap. The block is freed right
                // after its string is read.
                MainPage.RawHIDInput.GetRawInputDeviceInfo((IntPtr)rawdata[0][2], 0x20000007, IntPtr.Zero, ref pcbSize);
                pData = Marshal.AllocHGlobal((int)pcbSize);
                MainPage.RawHIDInput.GetRawInputDeviceInfo((IntPtr)rawdata[0][2], 0x20000007, pData, ref pcbSize);
                String deviceDesc = Marshal.PtrToStringAnsi(pData);
                Marshal.FreeHGlobal(pData);
                deviceDesc = deviceDesc.ToUpper();

                // Only a record whose second field is 1, and only while KRB is checked, starts a
                // recording. Everything else returns without touching the bytes.
                if (Convert.ToInt32(rawdata[0][1]) == 1)
                {
                    if (KRB.IsChecked.Value)
                    {
                        MainPage.Macro.initKeyDatax();
                        KeyData = MainPage.Macro.RecordMacro(hwnd, Msg, wParam, lParam);
                        // Only a recording whose Action equals Language.S75 is stored. Other
                        // results leave AL1, the bytes and the buttons unchanged.
                        if (KeyData.Action == MainPage.Language.S75)
                        {
                            AL1.Text = KeyData.Button;
                            // A modifier key on its own is stored as type 2 with one bit in
                            // parameter 1 and key code 0: L-Ctrl 0x01, L-Shift 0x02, L-Alt 0x04,
                            // L-Win 0x08, R-Ctrl 0x10, R-Shift 0x20, R-Alt 0x40, R-Win 0x80. These
                            // are the bits that switchProfile's fallback maps back to a name.
                            if (KeyData.Button == "L-Ctrl") 
                            {
                                BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x01;
                                BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                            }
                            else if (KeyData.Button == "L-Shift")
                            {
                                BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                            }
                            else if (KeyData.Button == "L-Alt")
                            {
                                BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x04;
                                BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                            }
                            else if (KeyData.Button == "L-Win")
                            {
                                BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x08;
                                BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                            }
                            else if (KeyData.Button == "R-Ctrl")
                            {
                                BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x10;
                                BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                            }
                            else if (KeyData.Button == "R-Shift")
                            {
                                BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x20;
                                BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                            }
                            else if (KeyData.Button == "R-Alt")
                            {
                                BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x40;
                                BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                            }
                            else if (KeyData.Button == "R-Win")
                            {
                                BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x80;
                                BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                            }
                            else
                            {
                                // Any other key goes into parameter 2 as the code from
                                // GetKeyScanCode, with parameter 1 at 0, so the stored key carries
                                // no modifier. Parameters 3 and 4 are zeroed in every branch.
                                BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = MainPage.Macro.GetKeyScanCode(KeyData.Button, KeyData.Action);
                                BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                            }

                            ApplyB.IsEnabled = true;
                            OKB.IsEnabled = true;
                        }
                    }
                }
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Runs once the window has a native handle, which the hook and RegRawInput2 need. It comes
        /// after the constructor's initData, so disabling Apply and OK here sets their starting
        /// state after anything done while the initial state was loaded.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            HwndSource source = HwndSource.FromHwnd((new WindowInteropHelper(this)).Handle);
            // Without this hook, recorded keys and the 420/676 posts would never reach WndProc.
            source.AddHook(new HwndSourceHook(WndProc));
            MainPage.Functions.RegRawInput2((new WindowInteropHelper(this)).Handle);
            ApplyB.IsEnabled = false;
            OKB.IsEnabled = false;
        }

        /// <summary>
        /// Starts a window drag only when the last known pointer position lies inside the strip 545
        /// wide and 33 high at the window's top-left corner. DragMove throws
        /// InvalidOperationException when the left button is no longer down; that exception is
        /// caught and ignored.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (WindowMouseXY.X < 545 & WindowMouseXY.Y < 33)
                {
                    DragMove();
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
        /// Shows the ON image while the pointer is over Apply; ApplyB_MouseLeave puts the OFF image
        /// back.
        /// </summary>
        private void ApplyB_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), Color1);
        }

        private void ApplyB_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), Color1);
        }

        /// <summary>
        /// Marks the press handled so handlers further up the route, such as the window's drag
        /// handler, don't act on a press that belongs to Apply.
        /// </summary>
        private void ApplyB_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Undoes what was edited or sent since the window opened: each byte that differs from
        /// EEPROM.EEPROMAddress.ProfileData is copied back and sent again. Apply updates only
        /// BProfileRawData and the device, not the shared array, so bytes already applied also
        /// differ here and go out with their stored values.
        /// </summary>
        private void CancelB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {            
            RegistryKey Reg;

            for (int i = 0; BProfileData.Length > i; i++)
            {
                if (BProfileData[i] != EEPROM.EEPROMAddress.ProfileData[i])
                {
                    BProfileData[i] = EEPROM.EEPROMAddress.ProfileData[i];
                    // Profile byte report: 0x00, 0xC4, 0x0F, 0x00, offset, value. (byte)i keeps
                    // only the low 8 bits of the offset, so offset 300 would be sent as 44.
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 0x0f, 0x00, (byte)i, BProfileData[i] }, MainPage.Define.MouseDevice, 9);

                }
            }

            // Builds Software\PelbeRex\GAMING MOUSE\ModelName under HKEY_CURRENT_USER one level at
            // a time. CreateSubKey opens a key that already exists and creates it otherwise, so
            // each block makes sure its level exists before the next one reopens the path from the
            // root.
            Reg = Microsoft.Win32.Registry.CurrentUser;

            Reg = Reg.OpenSubKey("Software", true);
            Reg = Reg.CreateSubKey("PelbeRex");

            Reg = Microsoft.Win32.Registry.CurrentUser;

            Reg = Reg.OpenSubKey("Software", true);
            Reg = Reg.OpenSubKey("PelbeRex", true);
            Reg = Reg.CreateSubKey("GAMING MOUSE");

            Reg = Microsoft.Win32.Registry.CurrentUser;

            Reg = Reg.OpenSubKey("Software", true);
            Reg = Reg.OpenSubKey("PelbeRex", true);
            Reg = Reg.OpenSubKey("GAMING MOUSE", true);
            Reg = Reg.CreateSubKey(MainPage.Define.ModelName);

            
            Reg = Microsoft.Win32.Registry.CurrentUser;

            Reg = Reg.OpenSubKey("Software", true);
            Reg = Reg.OpenSubKey("PelbeRex", true);
            Reg = Reg.OpenSubKey("GAMING MOUSE", true);
            // Opened writable so the SetValue calls below can store under it.
            Reg = Reg.OpenSubKey(MainPage.Define.ModelName, true);


            // Writes the App and AppName values that switchProfile read into LaunchApp back over
            // any that Level_Copy_MouseLeftButtonUp may have stored.
            Reg.SetValue("Profile" + MainPage.Define.NowProfile + "Button" + ButtonNum + "App", LaunchApp[0]);
            Reg.SetValue("Profile" + MainPage.Define.NowProfile + "Button" + ButtonNum + "AppName", LaunchApp[1]);
            // Closing report 0x00, 0xC4, 0x0F, 0x01 carrying the low hex digit of profile byte 0.
            // Formatting 0x23 as X2 gives "23", Substring(1, 1) takes "3", and parsing that in
            // base 16 gives 3, the same as byte 0 AND 0x0F.
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 0x0f, 0x01, Convert.ToByte(string.Format("{0:X2}", BProfileData[0x00]).Substring(1, 1), 16) }, MainPage.Define.MouseDevice, 9);

            // Setting DialogResult closes a window opened with ShowDialog and returns false to the
            // caller.
            DialogResult = false;
        }

        /// <summary>
        /// Streams the chosen macro to the device when Function is on index 1, then always sends
        /// the 0xC4, 0x02 report. It returns false without sending anything when no macro file or
        /// no repeat mode is selected, which makes OK and Apply stop before any profile byte is
        /// handled.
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

                // Four header bytes go to 0x300 + 4 * ButtonNum onward in reverse order,
                // MacroData[3] first and MacroData[0] last. Each report is 0x00, 0xDE, address low
                // byte, value, address high byte. For ButtonNum 2 the addresses are 0x308 to
                // 0x30B, sent as low bytes 0x08 to 0x0B with high byte 3. These header addresses
                // do not include NowProfile.
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xde, Convert.ToByte((0x300 + ButtonNum * 4) % 256), MacroData[0x03], Convert.ToByte((0x300 + ButtonNum * 4) / 256) }, MainPage.Define.MouseDevice, 9);
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xde, Convert.ToByte((0x301 + ButtonNum * 4) % 256), MacroData[0x02], Convert.ToByte((0x301 + ButtonNum * 4) / 256) }, MainPage.Define.MouseDevice, 9);
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xde, Convert.ToByte((0x302 + ButtonNum * 4) % 256), MacroData[0x01], Convert.ToByte((0x302 + ButtonNum * 4) / 256) }, MainPage.Define.MouseDevice, 9);
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xde, Convert.ToByte((0x303 + ButtonNum * 4) % 256), MacroData[0x00], Convert.ToByte((0x303 + ButtonNum * 4) / 256) }, MainPage.Define.MouseDevice, 9);
                
                // The body goes to a 256-byte block at 0x400 + 0x100 * (ButtonNum + 11 *
                // NowProfile), with MacroData[0x28..0xF7] filling offsets 0 to 0xCF. For ButtonNum
                // 2 in profile 1 the slot is 13 and the block starts at 0x1100. MacroData needs at
                // least 248 bytes, or this loop throws IndexOutOfRangeException after earlier
                // bytes have already been sent.
                for (int i = 0; i < 208; i++)
                {
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xde, Convert.ToByte((0x400 + 0x100 * (ButtonNum + MainPage.Define.NowProfile * 11) + i) % 256), MacroData[0x28 + i], Convert.ToByte((0x400 + 0x100 * (ButtonNum + MainPage.Define.NowProfile * 11) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                }
                // MacroData[5..0x34] fills the last 48 bytes of the same block, offsets 0xD0 to
                // 0xFF, which is 0x11D0 onward in the example above. That makes 4 + 208 + 48 = 260
                // single-byte reports per macro.
                for (int i = 0; i < 48; i++)
                {
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xde, Convert.ToByte((0x400 + 0x100 * (ButtonNum + MainPage.Define.NowProfile * 11) + i + 0xd0) % 256), MacroData[0x05 + i], Convert.ToByte((0x400 + 0x100 * (ButtonNum + MainPage.Define.NowProfile * 11) + i + 0xd0) / 256) }, MainPage.Define.MouseDevice, 9);
                }
            }

            // Sent in every mode, including when no macro was written.
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 0x02, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9);
            
            return true;
        }

        /// <summary>
        /// Writes the macro first and keeps the window open if WriteMacro refuses. Otherwise it
        /// copies each changed byte into EEPROM.EEPROMAddress.ProfileData, the array that Cancel,
        /// the level dialog reload and notification 420 read back, and closes with true. Unlike
        /// Apply, it sends no per-byte 0xC4 reports.
        /// </summary>
        private void OKB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            if (!WriteMacro())
            {
                Mouse.OverrideCursor = Cursors.Arrow;
                return;
            }

            // Assumes the shared array is at least as long as BProfileData; a shorter one throws
            // IndexOutOfRangeException here, as it would in Cancel.
            for (int i = 0; BProfileData.Length > i; i++)
            {
                if (BProfileData[i] != EEPROM.EEPROMAddress.ProfileData[i])
                {
                    EEPROM.EEPROMAddress.ProfileData[i] = BProfileData[i];
                }
            }
            Mouse.OverrideCursor = Cursors.Arrow;
            DialogResult = true;
        }

        /// <summary>
        /// After WriteMacro succeeds, sends only the offsets where the working copy differs from
        /// BProfileRawData and moves the snapshot forward. A second Apply with no edits therefore
        /// sends only the macro and closing reports. The shared EEPROM array is left as it was,
        /// which is what lets Cancel roll the device back.
        /// </summary>
        private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            if (!WriteMacro())
            {
                Mouse.OverrideCursor = Cursors.Arrow;
                return;
            }

            for (int i = 0; BProfileData.Length > i; i++)
            {
                if (BProfileData[i] != BProfileRawData[i])
                {
                    BProfileRawData[i] = BProfileData[i];
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 0x0f, 0x00, (byte)i, BProfileData[i] }, MainPage.Define.MouseDevice, 9);

                }
            }

            // Same closing report as Cancel, built from the low hex digit of byte 0.
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 0x0f, 0x01, Convert.ToByte(string.Format("{0:X2}", BProfileData[0x00]).Substring(1, 1), 16) }, MainPage.Define.MouseDevice, 9);
            Mouse.OverrideCursor = Cursors.Arrow;
            // Only Apply is disabled; OK stays enabled, so the applied state can still be stored
            // into the shared array.
            ApplyB.IsEnabled = false;
        }

        /// <summary>
        /// Toggles a link label by reading its current background image: a source path containing
        /// LinkOFF.png switches to ON, and LinkON.png switches to OFF. The cast assumes the Label's
        /// Background is an ImageBrush. For LinkB2, ON shows separate X and Y sliders and OFF shows
        /// the combined one.
        /// </summary>
        private void LinkB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            string SourceString;

            SourceString = ((System.Windows.Media.ImageBrush)(((Label)sender).Background)).ImageSource.ToString();

            if (SourceString.Contains("LinkOFF.png"))
            {
                if (((Label)sender).Name == "LinkB2")
                {
                    SenSliderGrid.Visibility = System.Windows.Visibility.Visible;
                    SenSlider.Visibility = System.Windows.Visibility.Hidden;
                    XY.Visibility = System.Windows.Visibility.Hidden;
                    // Seeding both sliders from the combined value keeps X and Y equal at the
                    // moment they are split.
                    SenSliderX.Value = SenSlider.Value;
                    SenSliderY.Value = SenSlider.Value;
                }
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/LinkON.png", UriKind.Absolute), Color1);
            }
            else if (SourceString.Contains("LinkON.png"))
            {
                if (((Label)sender).Name == "LinkB2")
                {
                    SenSliderGrid.Visibility = System.Windows.Visibility.Hidden;
                    SenSlider.Visibility = System.Windows.Visibility.Visible;
                    XY.Visibility = System.Windows.Visibility.Visible;
                    // Only the X value is carried back to the combined slider, so a Y that
                    // differed is no longer shown.
                    SenSlider.Value = SenSliderX.Value;
                }
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/LinkOFF.png", UriKind.Absolute), Color1);
            }

            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        /// <summary>
        /// Handles value changes for the sliders named SenSliderX, SenSliderY and SenSlider, told
        /// apart by Name. The fields X, Y and XY are null while InitializeComponent is still
        /// building the tree, so changes raised during that load are ignored.
        /// </summary>
        private void SenSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (X != null && Y != null && XY != null)
            {
                ((Slider)sender).Value = Convert.ToInt32(((Slider)sender).Value);

                // The value was just rounded with Convert.ToInt32, which rounds halves to even;
                // when that changes it, the event fires again with the whole number. Each label
                // moves 4 units per step from its start: value 1 puts X at left 11 and value 5 at
                // 27.
                if (((Slider)sender).Name == "SenSliderX")
                {
                    X.Margin = new System.Windows.Thickness(11 + (((Slider)sender).Value - 1) * 4, 4, 0, 0);
                    X.Content = MainPage.Functions.PathDPIValue(((Slider)sender).Value);
                    // SenSliderX sets parameter 1 and SenSliderY parameter 2, each through
                    // A95PathDPIValue. The Temporary case reads them back as byte / 2.
                    BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                }
                else if (((Slider)sender).Name == "SenSliderY")
                {
                    Y.Margin = new System.Windows.Thickness(11 + (((Slider)sender).Value - 1) * 4, 33, 0, 0);
                    Y.Content = MainPage.Functions.PathDPIValue(((Slider)sender).Value);
                    BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                }
                else if (((Slider)sender).Name == "SenSlider")
                {
                    // The combined slider writes the same value into both parameters, the
                    // equal-bytes condition that the Temporary case uses to pick the combined
                    // layout. Its label starts at left 109, 178 from the top.
                    XY.Margin = new System.Windows.Thickness(109 + (((Slider)sender).Value - 1) * 4, 178, 0, 0);
                    XY.Content = MainPage.Functions.PathDPIValue(((Slider)sender).Value);
                    BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                    BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                }

                ApplyB.IsEnabled = true;
                OKB.IsEnabled = true;
            }
        }

        /// <summary>
        /// The sender's index decides the category. Indexes 1, 4, 5 and 6 write type 6, 0x0F, 0x0D
        /// and 0xFF, which switchProfile maps back to those same indexes. An index of -1, as set at
        /// the start of switchProfile, matches no case and changes nothing.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (((ComboBox)sender).SelectedIndex)
            {
                // Index 0 writes a per-button default chosen by ButtonNum. Buttons 0 to 4 get type
                // 1 with mask 1, 2, 4, 8 or 16, button 5 gets type 10, button 6 type 9, and
                // buttons 7 to 10 get 255. Any other ButtonNum writes nothing but still hides the
                // panels and enables Apply and OK.
                case 0:
                    int profile = ButtonNum;
                    switch (profile)
                    {
                        case 0:
                            BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x01;
                            BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x01;
                            BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                            break;

                        case 1:
                            BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x01;
                            BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                            BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                            break;

                        case 2:
                            BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x01;
                            BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x04;
                            BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                            break;

                        case 3:
                            BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x01;
                            BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x08;
                            BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                            break;

                        case 4:
                            BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x01;
                            BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x10;
                            BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                            break;

                        case 9:

                            BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 255;
                            BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0;
                            BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0;
                            BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0;
                            BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0;
                            break;

                        case 6:
                            BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 9;
                            BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0;
                            BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0;
                            BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0;
                            BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0;
                            break;

                        case 8:
                            BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 255;
                            BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0;
                            BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0;
                            BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0;
                            BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0;
                            break;

                        case 7:
                            BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 255;
                            BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0;
                            BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0;
                            BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0;
                            BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0;
                            break;

                        case 10:
                            BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 255;
                            BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0;
                            BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0;
                            BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0;
                            BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0;
                            break;

                        case 5:
                            BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 10;
                            BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0;
                            BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0;
                            BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0;
                            BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0;
                            break;
                    }
                    SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                    
                // The list is rebuilt on each visit to this category. The type byte becomes 6 with
                // zero parameters, while the macro itself is chosen with MAssign and MRepeat and
                // sent by WriteMacro.
                case 1:
                    ListMacro();
                    BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x06;
                    BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                    SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Visible;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                    
                // Writes no bytes and leaves Apply and OK alone. Bytes are written only once a
                // single-key entry is picked or a key is recorded. Mouse mode is checked when
                // neither radio is.
                case 2:
                    if (!(bool)MRB.IsChecked && !(bool)KRB.IsChecked)
                    {
                        MRB.IsChecked = true;
                    }
                    SingleKey.Visibility = System.Windows.Visibility.Visible;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    break;

                // Also writes no bytes: it selects SenFunction again from the current type byte,
                // so returning to this category shows the stored function. Any type not listed,
                // including 12, selects index 1.
                case 3:
                    SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    switch (BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile])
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
                    SenGrid.Visibility = System.Windows.Visibility.Visible;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;

                // No app path goes into these bytes; Level_Copy_MouseLeftButtonUp stores one in
                // the registry instead.
                case 4:
                    BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x0f;
                    BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                    SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Visible;
                    SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;

                // 0x0D shows no panel; switchProfile maps it back to index 5.
                case 5:
                    BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x0d;
                    BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                    SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;

                // 0xFF with zero parameters, which switchProfile's default branch maps back to
                // index 6.
                case 6:
                    BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0xff;
                    BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                    SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
            }

        }

        /// <summary>
        /// Switches the single-key panel between mouse mode (MRB) and key mode (KRB). Each mode
        /// enables its own combo and disables the other, and CL1 and AL1 can be used only in key
        /// mode. In mouse mode, Apply and OK follow whether SingleKeyFunction has a selection.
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
                // This check runs last, so in key mode it alone decides the buttons: text in AL1
                // disables them and an empty AL1 enables them, whatever SingleKeyFunction2 holds.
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
        /// Translates the chosen item's text to English with Language.ReturnEnglish and matches it
        /// by name, so the cases depend on item text, not position. Each case writes the five bytes
        /// that switchProfile decodes. Apply and OK are enabled even when nothing is selected or
        /// the name matches no case.
        /// </summary>
        private void SingleKeyFunction_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedIndex > -1)
            {
                string SelectedFunction;
                SelectedFunction = MainPage.Language.ReturnEnglish(((ComboBoxItem)(((ComboBox)sender).Items[((ComboBox)sender).SelectedIndex])).Content.ToString());

                switch (SelectedFunction)
                {
                    // Mouse buttons are type 1 with a one-bit mask in parameter 1, the masks
                    // switchProfile's type-1 switch reads back.
                    case "Click":
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x01;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x01;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        break;

                    case "Right Button":
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x01;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        break;

                    case "Scroll Button":
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x01;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x04;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        break;

                    // Double Click is type 4 with parameters 1, 2, 0x10, 0x10; switchProfile
                    // recognises it by the type byte alone.
                    case "Double Click":
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x04;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x01;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x10;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x10;
                        break;

                    case "Backward":
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x01;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x08;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        break;

                    case "Forward":
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x01;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x10;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        break;

                    // Scroll Up and Scroll Down are type 0 with parameter 1 set to 0 or 1.
                    case "Scroll Up":
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        break;

                    case "Scroll Down":
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x01;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        break;

                    // Media keys are type 3 with parameter 1 as the low byte and parameter 2 as
                    // the high byte, so Volume Down is 0xEA with 0.
                    case "Volume Down":
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x03;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0xea;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        break;

                    case "Volume Up":
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x03;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0xe9;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        break;

                    // Temporary keeps the existing parameters 1 and 2 and only picks the layout
                    // from them. Equal values show the combined slider with the link image OFF;
                    // different values show separate X and Y sliders with it ON. Parameters 3 and
                    // 4 are not touched.
                    case "Temporary":
                        if (BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] == BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile])
                        {
                            Level.Visibility = System.Windows.Visibility.Hidden;
                            SenSlider.Visibility = System.Windows.Visibility.Visible;
                            ENXY.Visibility = System.Windows.Visibility.Visible;
                            LinkB2.Visibility = System.Windows.Visibility.Visible;
                            SenSliderGrid.Visibility = System.Windows.Visibility.Visible;
                            XY.Visibility = System.Windows.Visibility.Visible;
                            try 
                            {
                                if (BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] != 0x00)
                                {
                                    // Integer division: a stored 7 puts the slider at 3, and a
                                    // stored 2 puts it at 1. A zero parameter 1 instead sets the
                                    // slider to 1 and both parameters to 2.
                                    SenSlider.Value = BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] / 2;
                                }
                                else
                                {
                                    SenSlider.Value = 1;
                                    BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                                    BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                                }
                            }
                            catch (SystemException)
                            {
                                BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                            }
                            MainPage.LabelSet.BackGround(LinkB2, new Uri("pack://application:,,,/Resources/VENTUSX/LinkOFF.png", UriKind.Absolute), Color1);

                        }
                        else
                        {

                            Level.Visibility = System.Windows.Visibility.Hidden;
                            SenSlider.Visibility = System.Windows.Visibility.Hidden;
                            ENXY.Visibility = System.Windows.Visibility.Visible;
                            LinkB2.Visibility = System.Windows.Visibility.Visible;
                            SenSliderGrid.Visibility = System.Windows.Visibility.Visible;
                            XY.Visibility = System.Windows.Visibility.Hidden;
                            try
                            {
                                if (BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] != 0x00)
                                {
                                    // The (double) cast is applied after integer division, so 7
                                    // still gives 3.0.
                                    SenSliderX.Value = (double)(BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] / 2);
                                    SenSliderY.Value = (double)(BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] / 2);
                                }
                                else
                                {
                                    SenSlider.Value = 1;
                                    BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                                    BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                                }
                            }
                            catch (SystemException)
                            {
                                BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                            }

                            MainPage.LabelSet.BackGround(LinkB2, new Uri("pack://application:,,,/Resources/VENTUSX/LinkON.png", UriKind.Absolute), Color1);
                        }
                        // Written after either layout; 0x10 is the type switchProfile maps to
                        // SenFunction 0.
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x10;

                        break;

                    // Level up and Level down show Level, hide the slider controls, and store
                    // types 9 and 0x0A with zero parameters.
                    case "Level up":
                        Level.Visibility = System.Windows.Visibility.Visible;
                        SenSlider.Visibility = System.Windows.Visibility.Hidden;
                        ENXY.Visibility = System.Windows.Visibility.Hidden;
                        LinkB2.Visibility = System.Windows.Visibility.Hidden;
                        SenSliderGrid.Visibility = System.Windows.Visibility.Hidden;
                        XY.Visibility = System.Windows.Visibility.Hidden;
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x09;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        break;

                    case "Level down":
                        Level.Visibility = System.Windows.Visibility.Visible;
                        SenSlider.Visibility = System.Windows.Visibility.Hidden;
                        ENXY.Visibility = System.Windows.Visibility.Hidden;
                        LinkB2.Visibility = System.Windows.Visibility.Hidden;
                        SenSliderGrid.Visibility = System.Windows.Visibility.Hidden;
                        XY.Visibility = System.Windows.Visibility.Hidden;
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x0a;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        break;

                    // On The Fly hides every sensitivity control and stores type 0x15 with
                    // parameter 1 set to 1.
                    case "On The Fly":
                        Level.Visibility = System.Windows.Visibility.Hidden;
                        SenSlider.Visibility = System.Windows.Visibility.Hidden;
                        ENXY.Visibility = System.Windows.Visibility.Hidden; 
                        LinkB2.Visibility = System.Windows.Visibility.Hidden;
                        SenSliderGrid.Visibility = System.Windows.Visibility.Hidden;
                        XY.Visibility = System.Windows.Visibility.Hidden;
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x15;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x01;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        break;

                    // Rotate [+] and Rotate [-] store 0x0B and 0x0C and show Level, like the level
                    // steps.
                    case "Rotate [+]":
                        Level.Visibility = System.Windows.Visibility.Visible;
                        SenSlider.Visibility = System.Windows.Visibility.Hidden;
                        ENXY.Visibility = System.Windows.Visibility.Hidden;
                        LinkB2.Visibility = System.Windows.Visibility.Hidden;
                        SenSliderGrid.Visibility = System.Windows.Visibility.Hidden;
                        XY.Visibility = System.Windows.Visibility.Hidden;
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x0b;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        break;

                    case "Rotate [-]":
                        Level.Visibility = System.Windows.Visibility.Visible;
                        SenSlider.Visibility = System.Windows.Visibility.Hidden;
                        ENXY.Visibility = System.Windows.Visibility.Hidden;
                        LinkB2.Visibility = System.Windows.Visibility.Hidden;
                        SenSliderGrid.Visibility = System.Windows.Visibility.Hidden;
                        XY.Visibility = System.Windows.Visibility.Hidden;
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x0c;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        break;

                    // Web Browser (0x23, 0x02) and Media Player (0x83, 0x01) are told apart by
                    // parameter 2, the byte switchProfile tests first.
                    case "Web Browser":
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x03;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x23;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        break;

                    case "Media Player":
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x03;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x83;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x01;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        break;

                    case "Play/ Pause":
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x03;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0xcd;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        break;
                                        
                    case "Next Track":
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x03;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0xb5;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        break;

                    case "Prev Track":
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x03;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0xb6;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        break;

                    // Keyboard presets are type 2 with modifier bits in parameter 1 and the key
                    // code in parameter 2. switchProfile's SingleKeyFunction2 tests look for these
                    // exact values.
                    case "Right Arrow":
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x4f;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        break;

                    case "Left Arrow":
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x50;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        break;

                    case "Down Arrow":
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x51;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        break;

                    case "Up Arrow":
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x52;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        break;

                    case "Web Browser Home":
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x04;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x4a;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        break;

                    case "Web Browser refresh":
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x3e;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        break;

                    // Copy, Paste, Alt-Tab and Show Desktop also clear AL1, which MRB_Checked
                    // reads in key mode: empty text leaves Apply and OK enabled there.
                    case "Copy":
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x01;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x06;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        AL1.Text = "";
                        break;

                    case "Paste":
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x01;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x19;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        AL1.Text = "";
                        break;
                        

                    case "Alt-Tab":
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x04;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x2b;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        AL1.Text = "";
                        break;

                    case "Show Desktop":
                        BProfileData[B1Byte[0] + ButtonNum + 80 * MainPage.Define.NowProfile] = 0x02;
                        BProfileData[B1Byte[1] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x08;
                        BProfileData[B1Byte[2] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x07;
                        BProfileData[B1Byte[3] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        BProfileData[B1Byte[4] + 4 * ButtonNum + 80 * MainPage.Define.NowProfile] = 0x00;
                        AL1.Text = "";
                        break;
                }
            }
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        /// <summary>
        /// Marks the press handled so it doesn't travel further up the route to the window's drag
        /// handler.
        /// </summary>
        private void Level_Copy_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Shows the ON image while the pointer is over the label; Level_Copy_MouseLeave restores
        /// the OFF image.
        /// </summary>
        private void Level_Copy_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyAssLaunchON.png", UriKind.Absolute), Color1);
        }

        private void Level_Copy_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyAssLaunchOFF.png", UriKind.Absolute), Color1);
        }

        /// <summary>
        /// Asks SelectLinkFile for an app and writes it to the registry at once, under the same key
        /// path that Cancel rebuilds. Entry 0 becomes the App value and entry 1 the AppName value.
        /// OK never writes these values itself.
        /// </summary>
        private void Level_Copy_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            string[] AppPath;

            AppPath = MainPage.WinFormControls.SelectLinkFile(false);

            RegistryKey Reg;

            Reg = Microsoft.Win32.Registry.CurrentUser;

            Reg = Reg.OpenSubKey("Software", true);
            Reg = Reg.CreateSubKey("PelbeRex");

            Reg = Microsoft.Win32.Registry.CurrentUser;

            Reg = Reg.OpenSubKey("Software", true);
            Reg = Reg.OpenSubKey("PelbeRex", true);
            Reg = Reg.CreateSubKey("GAMING MOUSE");

            Reg = Microsoft.Win32.Registry.CurrentUser;

            Reg = Reg.OpenSubKey("Software", true);
            Reg = Reg.OpenSubKey("PelbeRex", true);
            Reg = Reg.OpenSubKey("GAMING MOUSE", true);
            Reg = Reg.CreateSubKey(MainPage.Define.ModelName);

            Reg = Microsoft.Win32.Registry.CurrentUser;

            Reg = Reg.OpenSubKey("Software", true);
            Reg = Reg.OpenSubKey("PelbeRex", true);
            Reg = Reg.OpenSubKey("GAMING MOUSE", true);
            Reg = Reg.OpenSubKey(MainPage.Define.ModelName, true);

            // Value names combine profile and button numbers, for example Profile1Button2App and
            // Profile1Button2AppName for button 2 in profile 1.
            Reg.SetValue("Profile" + MainPage.Define.NowProfile + "Button" + ButtonNum + "App", AppPath[0]);
            Reg.SetValue("Profile" + MainPage.Define.NowProfile + "Button" + ButtonNum + "AppName", AppPath[1]);

            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        /// <summary>
        /// Opens LevelSetting modally, then reloads from EEPROM.EEPROMAddress.ProfileData. Edits in
        /// this window that were not applied are therefore replaced by whatever the shared array
        /// holds when the dialog closes. Apply and OK are enabled afterwards whatever the dialog
        /// returned.
        /// </summary>
        private void Level_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // LevelSetting receives the BProfileData array itself; no copy is made here.
            LevelSet = new LevelSetting(BProfileData);
            LevelSet.Owner = this;
            LevelSet.ShowDialog();
            initData(EEPROM.EEPROMAddress.ProfileData);
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        /// <summary>
        /// Turns the repeat choice into MacroData[0] and MacroData[1]: index 0 gives 5 and 0, index
        /// 2 gives 7 and 0, index 3 gives 4 and 0, and index 1 gives 0x0C with a count from
        /// MacroCount. switchProfile maps these codes back. MAssign_SelectionChanged replaces
        /// MacroData, so this has to run after the file is chosen.
        /// </summary>
        private void MRepeat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;

            switch (MRepeat.SelectedIndex)
            {
                case 0:
                    MacroData[0x00] = 0x05;
                    MacroData[0x01] = 0x00;
                    break;
                case 1:
                    // IsActive is false while the window is not the active one, as during
                    // construction. A programmatic switch to index 1 at that time opens no dialog
                    // and leaves MacroData unchanged.
                    if (IsActive) 
                    { 
                        MacroWindow = new MacroCount();
                        MacroWindow.Owner = this;
                        MacroWindow.ShowDialog();
                        if (MacroWindow.DialogResult.Value)
                        {
                            // The count is read from MainPage.Define.RepeatCount only after the
                            // dialog returns true.
                            MacroData[0x01] = MainPage.Define.RepeatCount;
                            MacroData[0x00] = 0x0c;
                        }
                        else
                        {
                            // Cancelling the count dialog falls back to index 0. That change
                            // raises this handler again, which writes 5 and 0.
                            MRepeat.SelectedIndex = 0;
                        }
                    }
                    break;
                case 2:
                    MacroData[0x01] = 0x00;
                    MacroData[0x00] = 0x07;
                    break;
                case 3:
                    MacroData[0x00] = 0x04;
                    MacroData[0x01] = 0x00;
                    break;

                // -1, as set by MAssign_SelectionChanged, turns Apply and OK back off after the
                // lines above enabled them, until a repeat mode is picked.
                case -1:
                    ApplyB.IsEnabled = false;
                    OKB.IsEnabled = false;
                    break;
            }
        }

        private void MAssign_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A selection of -1, as after ListMacro clears the list, reads no file and keeps the
            // previous MacroData.
            if (MAssign.SelectedIndex > -1)
            {
                // The file replaces MacroData whole, so its length decides what WriteMacro can
                // read. The path is rebuilt from the item's full-name tooltip plus ".mac" under
                // MacroFolder.
                MacroData = System.IO.File.ReadAllBytes(MainPage.Define.MacroFolder + ((ComboBoxItem)MAssign.Items[MAssign.SelectedIndex]).ToolTip + ".mac");
                // MRepeat is reset because the new array carries the file's own bytes 0 and 1, so
                // the repeat choice has to be written again into it.
                MRepeat.IsEnabled = true;
                MRepeat.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Marks KeyDown in AL1 handled; AL1's text is filled from raw input in WndProc instead.
        /// </summary>
        private void AL1_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            e.Handled = true;
        }
    }
}
