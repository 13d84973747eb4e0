/*
 * A dialog that edits how one button is assigned in the current profile, held as a byte array with
 * 64 bytes per profile. The constructor copies the supplied profile bytes into a working copy and
 * a snapshot, then decodes this button's type byte and parameter bytes to pick the matching
 * controls. Once loaded, the window hooks its message loop and registers for raw input. Keystrokes
 * captured while keyboard mode is selected are encoded into the working copy and enable Apply/OK.
 * Cancel sends back every byte that differs from EEPROM.EEPROMAddress.ProfileData, rewrites the
 * launch-app registry values and closes with a false result.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;

namespace PritaTix.WindowControl.THERON
{
    public partial class ButtonAssBackGround : Window
    {
        // Global Variables
        private byte[] BProfileData, BProfileRawData;
        /// <summary>
        /// Index of the button being edited. It offsets both the type byte (14 + ButtonNum) and the
        /// four-byte parameter block (23 + 4 * ButtonNum) inside each 64-byte profile, so it must
        /// be set before the first decode.
        /// </summary>
        private int ButtonNum;
        private Window LevelSet, MacroWindow;

        // Local Object
        private Point WindowMouseXY = new Point(0.0, 0.0);
        /// <summary>
        /// White brush passed with each hover image swap on the Apply label, so its foreground
        /// colour stays the same in both states.
        /// </summary>
        private System.Windows.Media.SolidColorBrush Color1 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        /// <summary>
        /// Result of the most recent key recording in WndProc; its Button and Action strings decide
        /// which bytes get written.
        /// </summary>
        private MainPage.Macro.Macrox KeyData = new MainPage.Macro.Macrox();
        /// <summary>
        /// Two strings read back for this profile/button by RunApp in switchProfile; Cancel writes
        /// element 0 to the "...App" registry value and element 1 to "...AppName".
        /// </summary>
        private string[] LaunchApp = { "", "" };
        private byte[] MacroData = new byte[292];

        /// <summary>
        /// Runs MainPage.Functions.PathUIString over every child of the MainG grid.
        /// </summary>
        private void PathUIString()
        {
            MainPage.Functions.PathUIString(MainG.Children);
        }

        /// <summary>
        /// Data is the full profile byte array and Num the button index; the array is copied, so
        /// later edits never touch the caller's buffer.
        /// </summary>
        public ButtonAssBackGround(byte[] Data, int Num)
        {
            // This call is required by the designer.
            InitializeComponent();
            // Must follow InitializeComponent so that MainG and its children already exist.
            PathUIString();
            // Assigned before initData because switchProfile uses ButtonNum to compute every byte
            // offset it reads.
            ButtonNum = Num;

            // Copies Data and decodes the button's current assignment into the controls.
            initData(Data);
        }

        // List Macro
        private void ListMacro()
        {
            // Cleared first so that calling this again rebuilds the list instead of appending
            // duplicates.
            MAssign.Items.Clear();

            // Collects every .mac file under the macro folder, subfolders included, in the order
            // the file system returns them.
            string[] PathName = System.IO.Directory.GetFiles(MainPage.Define.MacroFolder, "*.mac", System.IO.SearchOption.AllDirectories);
            for (int i4Num = 0; i4Num <= PathName.Length - 1; i4Num++)
            {
                System.Windows.Controls.ComboBoxItem ComboItem = new System.Windows.Controls.ComboBoxItem();

                ComboItem.VerticalAlignment = VerticalAlignment.Stretch;
                ComboItem.HorizontalAlignment = HorizontalAlignment.Stretch;
                ComboItem.Width = 210;
                ComboItem.Height = 25;
                ComboItem.MaxWidth = 210;
                ComboItem.MinHeight = 25;
                ComboItem.MaxWidth = 210;
                ComboItem.MinHeight = 25;
                ComboItem.Style = (Style)TryFindResource("TtComboBoxItemII");
                ComboItem.FontSize = 14;
                // Display text is the path with doubled backslashes collapsed, the macro folder
                // prefix removed and every ".mac" removed, then shortened to 28 by SmallerString;
                // e.g. MacroFolder + "Game\Fire.mac" becomes "Game\Fire".
                ComboItem.Content = MainPage.Functions.SmallerString(PathName[i4Num].Replace("\\\\", "\\").Replace(MainPage.Define.MacroFolder, "").Replace(".mac", ""), 28);
                // The tooltip keeps the same relative name without shortening, so long names can
                // still be read in full.
                ComboItem.ToolTip = PathName[i4Num].Replace("\\\\", "\\").Replace(MainPage.Define.MacroFolder, "").Replace(".mac", "");
                MAssign.Items.Add(ComboItem);
                ComboItem = null;
            }
        }

        /// <summary>
        /// Decodes this button's entry in the current profile and sets the radio buttons, combo
        /// boxes and panel visibility to match. The type byte sits at 14 + ButtonNum + 64 *
        /// NowProfile, and its parameters start at 23 + 4 * ButtonNum in the same profile; for
        /// profile 1, button 2 these are bytes 80 and 95 to 98.
        /// </summary>
        private void switchProfile()
        {
            //-------------Default Setting-----------//
            Function.SelectedIndex = -1;
            // Selections and key labels are cleared first so that a type which sets none of them
            // does not show values left from an earlier decode.
            SenFunction.SelectedIndex = -1;
            SingleKeyFunction.SelectedIndex = -1;
            CL1.Content = "";
            AL1.Text = "";
            //----------Key Data Switch--------//
            var swVar1 = BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile];
            // Each case below picks the Function page and which of SingleKey, SenGrid, Launch and
            // Macro is visible; a type byte with no case falls to default.
            switch (swVar1)
            {
                // For hot keys only the first parameter byte is read: 0 selects entry 6 and 1
                // selects entry 7; any other value leaves SingleKeyFunction unselected.
                case (byte)0:// Hot Key
                    swVar1 = BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile];
                    switch (swVar1)
                    {
                        case (byte)0: SingleKeyFunction.SelectedIndex = 6; break;
                        case (byte)1: SingleKeyFunction.SelectedIndex = 7; break;
                    }

                    MRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    break;
                case (byte)1:// Media Key
                    // The first parameter byte is matched to an entry; 3 and any unlisted value
                    // leave SingleKeyFunction at -1 from the reset above.
                    swVar1 = BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile];
                    switch (swVar1)
                    {
                        case (byte)1: SingleKeyFunction.SelectedIndex = 0; break;
                        case (byte)2: SingleKeyFunction.SelectedIndex = 1; break;
                        case (byte)4: SingleKeyFunction.SelectedIndex = 2; break;
                        case (byte)8: SingleKeyFunction.SelectedIndex = 4; break;
                        case (byte)16: SingleKeyFunction.SelectedIndex = 5; break;
                        case (byte)3: break;// None
                    }

                    MRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    break;
                // For keyboard keys, known combinations of the second and first parameter bytes
                // map to fixed SingleKeyFunction2 entries. Anything else is shown as a single key
                // name in CL1.
                case (byte)2:// Keyboard Key
                    KRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;

                    if (BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] == 0x4F)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 0;
                    }
                    else if (BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] == 0x50)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 1;
                    }
                    else if (BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] == 0x51)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 2;
                    }
                    else if (BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] == 0x52)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 3;
                    }
                    else if (BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] == 0x3E)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 5;
                    }
                    else if (BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] == 0x4A && BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] == 4)
                    {
                        // From here on a match needs both bytes: the second parameter byte must
                        // equal the listed code and the first must equal the listed value.
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 4;
                    }
                    else if (BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] == 0x06 && BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] == 0x01)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 6;
                    }
                    else if (BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] == 0x19 && BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] == 0x01)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 7;
                    }
                    else if (BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] == 0x2B && BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] == 0x04)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 8;
                    }
                    else if (BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] == 0x07 && BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] == 0x08)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 9;
                    }
                    else
                    {
                        // The first parameter byte holds either 0 for a plain key or a single
                        // modifier bit. Bit n (1, 2, 4 … 128) is shown as the name GetKeyData
                        // returns for 0x70 + n; e.g. 8 is bit 3, so it looks up 0x73. This is the
                        // same bit WndProc writes for L-Ctrl through R-Win.
                        swVar1 = BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile];
                        switch (swVar1)
                        {
                            // With no modifier bit, the second parameter byte is taken directly as
                            // the key code to name.
                            case (byte)0:
                                var KeyData1D = MainPage.Macro.GetKeyData(BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile]);
                                CL1.Content = KeyData1D[0];
                                break;
                            case (byte)1:
                                KeyData1D = MainPage.Macro.GetKeyData(0x70);
                                CL1.Content = KeyData1D[0];
                                break;
                            case (byte)2:
                                KeyData1D = MainPage.Macro.GetKeyData(0x71);
                                CL1.Content = KeyData1D[0];
                                break;
                            case (byte)4:
                                KeyData1D = MainPage.Macro.GetKeyData(0x72);
                                CL1.Content = KeyData1D[0];
                                break;
                            case (byte)8:
                                KeyData1D = MainPage.Macro.GetKeyData(0x73);
                                CL1.Content = KeyData1D[0];
                                break;
                            case (byte)16:
                                KeyData1D = MainPage.Macro.GetKeyData(0x74);
                                CL1.Content = KeyData1D[0];
                                break;
                            case (byte)32:
                                KeyData1D = MainPage.Macro.GetKeyData(0x75);
                                CL1.Content = KeyData1D[0];
                                break;
                            case (byte)64:
                                KeyData1D = MainPage.Macro.GetKeyData(0x76);
                                CL1.Content = KeyData1D[0];
                                break;
                            case (byte)128:
                                KeyData1D = MainPage.Macro.GetKeyData(0x77);
                                CL1.Content = KeyData1D[0];
                                break;
                        }
                    }
                    break;
                case (byte)3:// Mouse Function
                    // The mouse function is chosen by the second parameter byte first, then
                    // refined by the first; pairs not listed leave SingleKeyFunction unselected.
                    swVar1 = BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile];
                    switch (swVar1)
                    {
                        case (byte)0:
                            swVar1 = BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile];
                            switch (swVar1)
                            {
                                case (byte)234: SingleKeyFunction.SelectedIndex = 9; break;
                                case (byte)233: SingleKeyFunction.SelectedIndex = 8; break;
                                case (byte)181: SingleKeyFunction.SelectedIndex = 13; break;
                                case (byte)182: SingleKeyFunction.SelectedIndex = 14; break;
                                case (byte)205: SingleKeyFunction.SelectedIndex = 12; break;
                            }
                            break;
                        // Group 1 recognises only 0x83 in the first byte, and group 2 only 0x23.
                        case (byte)1:
                            swVar1 = BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile];
                            if (swVar1 == (byte)0x83)
                                SingleKeyFunction.SelectedIndex = 11;
                            break;
                        case (byte)2:
                            swVar1 = BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile];
                            if (swVar1 == (byte)0x23)
                                SingleKeyFunction.SelectedIndex = 10;
                            break;
                    }

                    // MRB and the SingleKey panel are set for every mouse-function byte pair,
                    // whether or not an entry was matched above.
                    MRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    break;
                // Special has no parameters to decode and always shows entry 3.
                case (byte)4:// Special
                    MRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    SingleKeyFunction.SelectedIndex = 3;
                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    break;
                case (byte)6:// Macro
                    // Only the Function page is changed here; panel visibility is left as it was.
                    Function.SelectedIndex = 1;
                    // A wait cursor covers the macro lookup and is cleared again at the end of
                    // this case.
                    Cursor = System.Windows.Input.Cursors.Wait;

                    // MacroBlock[0] is the macro name and MacroBlock[1] its repeat code, as read
                    // by THERONGetMacro for this profile and button.
                    var MacroBlock = MainPage.Functions.THERONGetMacro(MainPage.Define.NowProfile, ButtonNum);
                    // The name is compared with each item's displayed text, which ListMacro may
                    // have shortened. With an empty list, or no equal text, MAssign keeps its
                    // current selection.
                    for (int w = 0; w < MAssign.Items.Count; w++)
                    {
                        if (((System.Windows.Controls.ComboBoxItem)MAssign.Items[w]).Content.ToString() == MacroBlock[0])
                        {
                            MAssign.SelectedIndex = w;
                            break;
                        }
                    }

                    try
                    {
                        // Repeat codes 4, 5, 7 and 12 map to entries 3, 0, 2 and 1, and any other
                        // number maps to 0. If the text cannot be converted, the exception is
                        // caught and MRepeat stays unchanged.
                        switch (Convert.ToInt32(MacroBlock[1]))
                        {
                            case 4: MRepeat.SelectedIndex = 3; break;
                            case 5: MRepeat.SelectedIndex = 0; break;
                            case 7: MRepeat.SelectedIndex = 2; break;
                            case 12: MRepeat.SelectedIndex = 1; break;
                            default: MRepeat.SelectedIndex = 0; break;
                        }
                    }
                    catch (SystemException ex)
                    {

                    }

                    // Setting Cursor to null goes back to the default cursor for the window.
                    Cursor = null;
                    break;
                // The speed and sensitivity types share one layout: page 3 with SenGrid visible,
                // and only the SenFunction entry differs (9→1, 10→2, 11→4, 16→0, 21→3).
                case (byte)9:// Mouse Speed
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 1;
                    SingleKey.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Visible;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    break;
                case (byte)10:// Mouse Wheel Speed
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 2;
                    SingleKey.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Visible;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    break;
                case (byte)11:// All Speed
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 4;
                    SingleKey.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Visible;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    break;
                case (byte)16:// Sensitivity
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 0;
                    SenGrid.Visibility = Visibility.Visible;
                    SingleKey.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    break;
                case (byte)21:// wheel Sensitivity
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 3;
                    SingleKey.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Visible;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    break;
                // CPI and LOD only switch the Function page and leave panel visibility as it was.
                case (byte)13:// CPI
                    Function.SelectedIndex = 5;
                    break;
                case (byte)15:// LOD
                    Function.SelectedIndex = 4;
                    break;
                // Any type byte not handled above, including 5, 7, 8, 12 and 14, selects the last
                // page, 7.
                default:// Nothing
                    Function.SelectedIndex = 7;
                    break;
            }
            // Kept so that Cancel can write these two values back to the registry.
            LaunchApp = MainPage.Functions.RunApp(MainPage.Define.NowProfile, ButtonNum, false, MainPage.Define.ModelName);
        }

        /// <summary>
        /// Fills two separate copies of Data. BProfileData is the working copy that WndProc edits,
        /// and BProfileRawData is a snapshot that nothing in this class writes to afterwards. The
        /// button is then decoded again, so calling this again throws away unsaved edits.
        /// </summary>
        private void initData(byte[] Data)
        {
            // Both arrays are newly allocated at Data's length, so a reload with a buffer of a
            // different size replaces them instead of overflowing.
            BProfileData = new byte[Data.Length];
            BProfileRawData = new byte[Data.Length];
            for (int b = 0; b <= Data.Length - 1; b++)
            {
                BProfileData[b] = Data[b];
                BProfileRawData[b] = Data[b];
            }
            switchProfile();
        }

        /// <summary>
        /// Hook on the window's message loop. Message 255 (WM_INPUT) is used both for private
        /// notifications, told apart by wParam, and for raw keyboard input. handled is never set,
        /// so the message still reaches default processing.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (Msg == 255)
            {
                string Action = string.Format("{0:X8}", (int)lParam);
                switch ((int)wParam)
                {
                    // wParam 420 reloads the profile from EEPROM.EEPROMAddress.ProfileData and
                    // redraws the controls, dropping edits not yet applied.
                    case 420:
                        initData(EEPROM.EEPROMAddress.ProfileData);
                        // The notification is passed on only to the first owned window, as a
                        // posted message that is not waited for.
                        if (OwnedWindows.Count > 0)
                            MainPage.NativeMethods.PostMessage(new WindowInteropHelper(OwnedWindows[0]).Handle, Msg, wParam, lParam);
                        return IntPtr.Zero;
                    // wParam 676 is only passed on; this window changes nothing.
                    case 676:
                        if (OwnedWindows.Count > 0)
                            MainPage.NativeMethods.PostMessage(new WindowInteropHelper(OwnedWindows[0]).Handle, Msg, wParam, lParam);
                        return IntPtr.Zero;
                }
            }

            // Any other WM_INPUT is treated as raw input from a device registered in
            // Window_Loaded.
            if (Msg == 255)
            {
                // Devices[0] describes the device that sent the input: element 2 is its handle and
                // element 1 is compared below to decide whether to record.
                var Devices = MainPage.Functions.GetRawData(lParam);
                UInt32 RetSize = 0U;
                // Standard two-call pattern: the first call, with a null buffer, only reports the
                // size needed in RetSize, and the second fills a buffer of exactly that size.
                MainPage.RawHIDInput.GetRawInputDeviceInfo((IntPtr)Devices[0][2], 0x20000007U, IntPtr.Zero, ref RetSize);
                IntPtr PU = System.Runtime.InteropServices.Marshal.AllocHGlobal((int)RetSize);
                MainPage.RawHIDInput.GetRawInputDeviceInfo((IntPtr)Devices[0][2], 0x20000007U, PU, ref RetSize);
                // The result is read as an ANSI string and copied out before the unmanaged buffer
                // is freed on the next line.
                string PD = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(PU);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(PU);
                PD.ToUpper();

                // Keys are recorded only when the device value equals 1 and keyboard mode (KRB) is
                // selected; otherwise the input is ignored.
                if (Convert.ToInt32(Devices[0][1]) == 1)
                {
                    if ((bool)KRB.IsChecked)
                    {
                        // The macro recorder's key state is reset before each capture, so each
                        // press is decoded on its own.
                        MainPage.Macro.initKeyDatax();
                        KeyData = MainPage.Macro.RecordMacro(hwnd, Msg, wParam, lParam);
                        // Bytes are written only when the recorded Action equals the Language.S75
                        // text; any other action leaves the profile untouched.
                        if (KeyData.Action == MainPage.Language.S75)
                        {
                            // The key name is shown as soon as it is accepted, before the bytes
                            // are encoded.
                            AL1.Text = KeyData.Button;

                            // Special Key Check
                            if (KeyData.Button == "L-Ctrl")
                            {
                                // A modifier is stored as type 2 with exactly one bit set in the
                                // first parameter byte (L-Ctrl 0x01 up to R-Win 0x80) and the
                                // other three bytes zeroed. switchProfile reads this back; e.g.
                                // R-Shift writes 0x20, which is shown through GetKeyData(0x75).
                                BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x01;
                                BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x00;
                            }
                            else if (KeyData.Button == "L-Shift")
                            {
                                BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x00;
                            }
                            else if (KeyData.Button == "L-Alt")
                            {
                                BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x04;
                                BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x00;
                            }
                            else if (KeyData.Button == "L-Win")
                            {
                                BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x08;
                                BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x00;
                            }
                            else if (KeyData.Button == "R-Ctrl")
                            {
                                BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x10;
                                BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x00;
                            }
                            else if (KeyData.Button == "R-Shift")
                            {
                                BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x20;
                                BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x00;
                            }
                            else if (KeyData.Button == "R-Alt")
                            {
                                BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x40;
                                BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x00;
                            }
                            else if (KeyData.Button == "R-Win")
                            {
                                BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x80;
                                BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x00;
                            }
                            else
                            {
                                // Any other key is stored as type 2 with no modifier bit and the
                                // scan code from GetKeyScanCode in the second parameter byte.
                                BProfileData[14 + ButtonNum + 64 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[23 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x00;
                                // The result of GetKeyScanCode is stored as is, with no check on
                                // the value.
                                BProfileData[24 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = MainPage.Macro.GetKeyScanCode(KeyData.Button, KeyData.Action);
                                BProfileData[25 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x00;
                                BProfileData[26 + 4 * ButtonNum + 64 * MainPage.Define.NowProfile] = 0x00;
                            }
                            // Only the working copy has changed at this point. Apply and OK are
                            // enabled so it can be committed, and BProfileRawData still holds the
                            // values loaded earlier.
                            ApplyB.IsEnabled = true;
                            OKB.IsEnabled = true;
                        }
                    }
                }

            }

            // Messages that were not handled also return zero, and handled is left false.
            return IntPtr.Zero;
        }

        /// <summary>
        /// The native handle exists only once the window has loaded, so the hook and the raw-input
        /// registration must happen here and not in the constructor.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(WndProc);
            // Registers this window's handle for raw input, which then arrives as message 255 in
            // WndProc.
            MainPage.Functions.RegRawInput2(new WindowInteropHelper(this).Handle);

            // Apply and OK stay disabled until WndProc records a key, even though the constructor
            // has already decoded the current assignment.
            ApplyB.IsEnabled = false;
            OKB.IsEnabled = false;
        }

        /// <summary>
        /// Drags the window only when the last tracked pointer position lies in the top 33 pixels
        /// and left of x = 545, which acts as a title bar. DragMove throws
        /// InvalidOperationException when the left button is no longer down, and that exception is
        /// ignored.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (WindowMouseXY.X < (545.0) & WindowMouseXY.Y < (33.0))
                    DragMove();
            }
            catch (InvalidOperationException ex)
            {
            }
        }

        /// <summary>
        /// Keeps WindowMouseXY current, because the button-down handler checks the position saved
        /// here rather than the event's own.
        /// </summary>
        private void Window_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            WindowMouseXY = System.Windows.Input.Mouse.GetPosition(this);
        }

        /// <summary>
        /// Hover shows the "ON" image and leaving restores the "OFF" image; the sender must be a
        /// Label, or the cast throws.
        /// </summary>
        private void ApplyB_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((System.Windows.Controls.Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), Color1);
        }

        private void ApplyB_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((System.Windows.Controls.Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), Color1);
        }

        /// <summary>
        /// Marks the press as handled so that handlers higher in the tree, which skip handled
        /// events, do not react to it.
        /// </summary>
        private void ApplyB_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Reverts the button's edits. Every byte where the working copy or the snapshot differs
        /// from EEPROM.EEPROMAddress.ProfileData is copied back from that buffer and sent to the
        /// device. The launch-app values are then written back to the registry, one more report is
        /// sent, and the dialog closes.
        /// </summary>
        private void CancelB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Loops over BProfileData's length, so EEPROM.EEPROMAddress.ProfileData must be at
            // least that long.
            for (int k = 0; k <= BProfileData.Length - 1; k++)
            {
                // Bytes where both copies already equal the EEPROM buffer are skipped, so only
                // changed bytes produce a device write.
                if (BProfileData[k] != EEPROM.EEPROMAddress.ProfileData[k] || BProfileRawData[k] != EEPROM.EEPROMAddress.ProfileData[k])
                {
                    BProfileData[k] = EEPROM.EEPROMAddress.ProfileData[k];
                    // One feature report per changed byte: the report carries k as the byte's
                    // position and the restored value. Because k is cast to byte, any position
                    // above 255 wraps in the report.
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)k, BProfileData[k] }, MainPage.Define.MouseDevice, 9U);
                }
            }

            // Each level of Software\PelbeRex\GAMING MOUSE\ModelName is created and then reopened
            // writable, one step at a time. CreateSubKey opens an existing key instead of failing,
            // so repeated runs are harmless.
            var MyKey = Microsoft.Win32.Registry.CurrentUser;
            // The Software key must open writable here, or the next call fails on a null key.
            MyKey = MyKey.OpenSubKey("Software", true);
            MyKey = MyKey.CreateSubKey("PelbeRex");
            MyKey = Microsoft.Win32.Registry.CurrentUser;
            MyKey = MyKey.OpenSubKey("Software", true);
            MyKey = MyKey.OpenSubKey("PelbeRex", true);
            MyKey = MyKey.CreateSubKey("GAMING MOUSE");
            MyKey = Microsoft.Win32.Registry.CurrentUser;
            MyKey = MyKey.OpenSubKey("Software", true);
            MyKey = MyKey.OpenSubKey("PelbeRex", true);
            MyKey = MyKey.OpenSubKey("GAMING MOUSE", true);
            MyKey = MyKey.CreateSubKey(MainPage.Define.ModelName);
            MyKey = Microsoft.Win32.Registry.CurrentUser;
            MyKey = MyKey.OpenSubKey("Software", true);
            MyKey = MyKey.OpenSubKey("PelbeRex", true);
            MyKey = MyKey.OpenSubKey("GAMING MOUSE", true);
            MyKey = MyKey.OpenSubKey(MainPage.Define.ModelName, true);
            // Value names combine profile and button, e.g. profile 1 button 2 gives
            // "Profile1Button2App" and "Profile1Button2AppName".
            MyKey.SetValue("Profile" + MainPage.Define.NowProfile + "Button" + ButtonNum + "App", LaunchApp[0]);
            MyKey.SetValue("Profile" + MainPage.Define.NowProfile + "Button" + ButtonNum + "AppName", LaunchApp[1]);
            // The last field is the low hex digit of byte 0: "{0:X2}" gives two hex digits, and
            // Substring(1, 1) keeps the second, which is parsed back in base 16; e.g. 0x23 gives
            // "23", then "3", then 3.
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x01, Convert.ToByte(string.Format("{0:X2}", BProfileData[0]).Substring(1, 1), 16) }, MainPage.Define.MouseDevice, 9U);
            // Setting DialogResult closes the dialog and returns false to the caller.
            DialogResult = false;
        }
    }
}
