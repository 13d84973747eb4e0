/*
 * Edits what one mouse button does inside a full profile buffer and pushes the changed bytes to
 * the device. The constructor copies the buffer into a working copy and a baseline, and
 * switchProfile decodes the button's five-byte record, whose first byte is a type code, into the
 * combo boxes and radio buttons. Selection handlers, the DPI sliders and keyboard input captured
 * in WndProc rewrite that record in the working copy only. Apply and OK first run WriteMacro and
 * then send each changed byte of the current profile's 256-byte block; OK also stores them in the
 * shared EEPROM.EEPROMAddress.ProfileData, while Cancel sends the shared values back.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MainPage;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows.Forms;
using System.Management;


namespace PritaTix.WindowControl.VENTUSZ
{
    /// <summary>
    /// ButtonAssBackGround.xaml 的互動邏輯
    /// </summary>
    public partial class ButtonAssBackGround : System.Windows.Window
    {
        /// <summary>
        /// Working copy that every handler edits. Offsets are absolute: a profile's settings start
        /// at 256 × NowProfile and its macro slots start at 1280. initData replaces it outright
        /// instead of merging, so any reload drops edits that have not been sent.
        /// </summary>
        byte[] BProfileData;
        /// <summary>
        /// Baseline for Apply, which sends each byte of the current profile block that differs from
        /// it and then copies that byte here. OK and Cancel also compare it with the shared
        /// EEPROM.EEPROMAddress.ProfileData, so a byte that Apply has sent but OK has not yet
        /// stored still counts as changed there.
        /// </summary>
        byte[] BProfileRawData;
        /// <summary>
        /// Index of the button being edited, fixed for the life of the window. It picks the
        /// five-byte record (5 × ButtonNum), the 256-byte macro slot (12 slots per profile, so
        /// profile 1, button 3 is slot 15), the fixed record that ComboBox_SelectionChanged index 0
        /// writes, and the registry value names.
        /// </summary>
        int ButtonNum;
        /// <summary>
        /// Each button owns five consecutive bytes inside its profile's 256-byte block, starting at
        /// offset 55 for button 0, as in VENTUSZ.xaml.cs. Every access in this class adds 5 *
        /// ButtonNum + 256 * NowProfile. For profile 1, button 2, the first byte is at 55 + 10 +
        /// 256 = 321 and the last, B1Byte[4], is at 325.
        /// </summary>
        int[] B1Byte = { 55, 56, 57, 58, 59 };
        /// <summary>
        /// LevelSetting dialog opened from Level_MouseLeftButtonUp. While it is open it is an owned
        /// window, so WndProc's posts to OwnedWindows[0] can reach it.
        /// </summary>
        Window LevelSet;
        /// <summary>
        /// Pointer position relative to this window. Window_MouseMove keeps it current, and
        /// Window_MouseLeftButtonDown reads it to allow dragging only from the top strip.
        /// </summary>
        Point WindowMouseXY = new Point(0, 0);
        /// <summary>
        /// Repeat-count dialog. MRepeat_SelectionChanged reads its DialogResult after ShowDialog
        /// returns. While it is open it is an owned window, so WndProc's forwarded messages can
        /// reach it.
        /// </summary>
        Window MacroWindow;
        /// <summary>
        /// White brush passed to every LabelSet.BackGround call in this window.
        /// </summary>
        SolidColorBrush Color1 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        /// <summary>
        /// Last event returned by MainPage.Macro.RecordMacro in WndProc. Only its Action and Button
        /// strings are used, to build the record for a captured key.
        /// </summary>
        MainPage.Macro.Macrox KeyData = new MainPage.Macro.Macrox();

        /// <summary>
        /// Runs MainPage.Functions.PathUIString over the children of MainG. The constructor calls
        /// it right after InitializeComponent, when the named controls exist.
        /// </summary>
        private void PathUIString()
        {
            MainPage.Functions.PathUIString(this.MainG.Children);
        }

        /// <summary>
        /// Label text of the button in the main window; for a macro button it is the macro's name,
        /// which switchProfile preselects.
        /// </summary>
        string functionText = "";

        //0 Application path, 1 Application path、displayed on the VENTUS Z menu
        String[] LaunchApp = { "", "" };
        //When editing a specific macro, record the data in ButtonAssBackGround. If you cancel before Apply, then cancel the changes. 
        byte[] MacroData = new byte[292];

        /// <summary>
        /// Data is the whole profile buffer, the same kind of array that WndProc later reloads from
        /// EEPROM.EEPROMAddress.ProfileData. When a macro is written, Data must reach the end of
        /// this button's macro slot, because WriteMacro indexes it with no catch. For profile 1,
        /// button 2 the slot starts at 1280 + 256 × 14 = 4864 and ends at 4864 + MacroData.Length −
        /// 1. Text is compared with macro names only when the record's type is 6.
        /// </summary>
        public ButtonAssBackGround(byte[] Data, Int32 Num, string Text)
        {
            InitializeComponent();
            PathUIString();
            // ButtonNum and functionText must be set before initData, because switchProfile and
            // every handler it triggers address bytes by ButtonNum, and the macro is preselected
            // by functionText.
            ButtonNum = Num;
            functionText = Text;
            initData(Data);
        }

        /// <summary>
        /// Rebuilds MAssign from every .mac file under MainPage.Define.MacroFolder, subfolders
        /// included. Each item shows the path relative to that folder, without the extension,
        /// shortened to 28 characters by SmallerString. The tooltip keeps the full relative name,
        /// which MAssign_SelectionChanged turns back into a file path. Only
        /// ComboBox_SelectionChanged index 1 calls this method, so MAssign has no items until then.
        /// </summary>
        private void ListMacro()
        {
            MAssign.Items.Clear();

            // Directory.GetFiles throws when the folder does not exist, and nothing in this class
            // catches that exception. The items appear in the order GetFiles returns them.
            String[] MacroNameList = System.IO.Directory.GetFiles(MainPage.Define.MacroFolder, "*.mac", System.IO.SearchOption.AllDirectories);
            for (int i = 0; i < MacroNameList.Length; i++)
            {
                ComboBoxItem temp = new ComboBoxItem();
                temp.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                temp.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                temp.Width = 210; temp.Height = 25; temp.MaxWidth = 210; temp.MinHeight = 25;
                temp.MaxWidth = 210; temp.MinHeight = 25;
                temp.Style = (System.Windows.Style)TryFindResource("TtComboBoxItemII");
                temp.FontSize = 14;
                // Worked example: with MacroFolder C:\M\ and the file C:\M\Game\Fire.mac, the text
                // becomes Game\Fire. Doubled backslashes are collapsed first so the folder prefix
                // can match. Replace removes every ".mac" in the path, not only the extension.
                temp.Content = MainPage.Functions.SmallerString(MacroNameList[i].Replace("\\\\", "\\").Replace(MainPage.Define.MacroFolder, "").Replace(".mac", ""), 28);
                // switchProfile matches functionText against Content, the shortened text, not
                // against this tooltip.
                temp.ToolTip = MacroNameList[i].Replace("\\\\", "\\").Replace(MainPage.Define.MacroFolder, "").Replace(".mac", "");
                MAssign.Items.Add(temp);
                temp = null;
            }
        }

        /// <summary>
        /// Decodes the button's record into the controls. The type byte picks the branch: 0 and 1
        /// are mouse buttons and modifiers, 2 is a keyboard key, 3 is a mouse function, 4 is launch
        /// and 6 is a macro. Types 9, 10, 11, 16 and 21 are sensitivity, 13 to 15 are media, and
        /// any other type shows as off. Each branch reads the data bytes it needs and shows one
        /// panel. This method only reads BProfileData and writes nothing into it. At the end it
        /// refreshes LaunchApp, which Cancel writes back.
        /// </summary>
        private void switchProfile()
        {
            // Clearing the selections first means a branch whose sub-value matches no case leaves
            // the box at -1. Without this, a reload would keep the previous button type's choice.
            Function.SelectedIndex = -1;
            SenFunction.SelectedIndex = -1;
            SingleKeyFunction.SelectedIndex = -1;

            CL1.Content = "";
            AL1.Content = "";


            // Type byte of the record. Worked example: profile 0, button 1 reads index 55 + 5 =
            // 60, and bytes 61 and 62 hold the two values the cases below test.
            int Temp = BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile];

            switch (Temp)
            {
                #region 單鍵
                // Type 0: a value of 0 or 1 in byte 1 shows as SingleKeyFunction index 6 or 7, the
                // records that SingleKeyFunction_SelectionChanged writes for Text007 and Text008.
                // Any other value leaves that box at -1, while the mouse group is still shown.
                case 0:
                    Temp = BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile];
                    switch (Temp)
                    {
                        //Mouse Left click
                        case 0:
                            SingleKeyFunction.SelectedIndex = 6;
                            break;
                        //Mouse Right click
                        case 1:
                            SingleKeyFunction.SelectedIndex = 7;
                            break;
                    }
                    //win MRB;Function
                    MRB.IsChecked = true; Function.SelectedIndex = 2;
                    //SingleKey Show//Macro Hide//Launch Hide//SenGrid Hide
                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;  Launch.Visibility = Visibility.Hidden;  Macro.Visibility = Visibility.Hidden;
                    break;
                // Type 1: byte 1 holds a single bit, 1, 2, 4, 8 or 16, shown as indices 0, 1, 2, 4
                // and 5. These are the records that Text001, Text002, Text003, Text005 and Text006
                // write. Only the type 4 case chooses index 3, and a value with several bits set
                // selects nothing.
                case 1:
                    Temp = BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile];
                    switch (Temp)
                    {
                        case 1:    //L-Ctrl
                            SingleKeyFunction.SelectedIndex = 0;
                            break;
                        case 2:    //L-Shift
                            SingleKeyFunction.SelectedIndex = 1;
                            break;
                        case 4:    //L-Alt
                            SingleKeyFunction.SelectedIndex = 2;
                            break;
                        case 8:    //L-Win
                            SingleKeyFunction.SelectedIndex = 4;
                            break;
                        case 16:    //R-Ctrl
                            SingleKeyFunction.SelectedIndex = 5;
                            break;
                    }
                    //win MRB;Function
                    MRB.IsChecked = true; Function.SelectedIndex = 2;
                    //SingleKey Show//Macro Hide//Launch Hide//SenGrid Hide
                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden; Launch.Visibility = Visibility.Hidden; Macro.Visibility = Visibility.Hidden;
                    break;
                // Type 2: byte 2 is a key code and byte 1 a modifier bit mask. A record that
                // matches one of the ten presets written for Text220 to Text231 selects that entry
                // of SingleKeyFunction2. Anything else, including keys captured in WndProc, is
                // shown as text in CL1.
                case 2:   //KeyBoard
                    //Window KRB,Function
                    KRB.IsChecked = true; Function.SelectedIndex = 2;
                    //SingleKey Show//Macro Hide//Launch Hide//SenGrid Hide
                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden; Launch.Visibility = Visibility.Hidden; Macro.Visibility = Visibility.Hidden;


                    // The five single-code tests come first and ignore byte 1, so the record 2, 1,
                    // 79 still selects index 0. The next five tests need the exact pair: 74 with 4
                    // selects index 4, but 74 with 0 falls through to CL1. The & operator
                    // evaluates both sides, which changes no result here.
                    if (BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 79)
                    {
                        KRB.IsChecked = true; SingleKeyFunction2.SelectedIndex = 0;
                    }
                    else if (BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 80)
                    {
                        KRB.IsChecked = true; SingleKeyFunction2.SelectedIndex = 1;
                    }
                    else if (BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 81)
                    {
                        KRB.IsChecked = true; SingleKeyFunction2.SelectedIndex = 2;
                    }
                    else if (BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 82)
                    {
                        KRB.IsChecked = true; SingleKeyFunction2.SelectedIndex = 3;
                    }
                    else if (BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 62)
                    {
                        KRB.IsChecked = true; SingleKeyFunction2.SelectedIndex = 5;
                    }
                    else if (BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 74
                        & BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 4)
                    {
                        KRB.IsChecked = true; SingleKeyFunction2.SelectedIndex = 4;
                    }
                    else if (BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 6
                        & BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 1)
                    {
                        KRB.IsChecked = true; SingleKeyFunction2.SelectedIndex = 6;
                    }
                    else if (BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 25
                        & BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 1)
                    {
                        KRB.IsChecked = true; SingleKeyFunction2.SelectedIndex = 7;
                    }
                    else if (BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 43
                        & BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 4)
                    {
                        KRB.IsChecked = true; SingleKeyFunction2.SelectedIndex = 8;
                    }
                    else if (BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 7
                        & BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] == 8)
                    {
                        KRB.IsChecked = true; SingleKeyFunction2.SelectedIndex = 9;
                    }
                    else
                    {
                        // No preset matched. With no modifier, the name comes from GetKeyData for
                        // byte 2. With one modifier bit, only that modifier's name is shown,
                        // through GetKeyData codes 112 to 119, and byte 2 is ignored; this is the
                        // form WndProc stores for a captured modifier key. A mask with more than
                        // one bit, such as 3, leaves CL1 empty.
                        Temp = BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile];
                        switch (Temp)
                        {
                            case 0:
                                String[] KeyValue1 = MainPage.Macro.GetKeyData(BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile]);
                                CL1.Content = KeyValue1[0];
                                break;
                            case 1:    //L-Ctrl
                                String[] KeyValue2 = MainPage.Macro.GetKeyData(112);
                                CL1.Content = KeyValue2[0];
                                break;
                            case 2:    //L-Shift
                                String[] KeyValue3 = MainPage.Macro.GetKeyData(113);
                                CL1.Content = KeyValue3[0];
                                break;
                            case 4:    //L-Alt
                                String[] KeyValue4 = MainPage.Macro.GetKeyData(114);
                                CL1.Content = KeyValue4[0];
                                break;
                            case 8:    //L-Win
                                String[] KeyValue5 = MainPage.Macro.GetKeyData(115);
                                CL1.Content = KeyValue5[0];
                                break;
                            case 16:    //R-Ctrl
                                String[] KeyValue6 = MainPage.Macro.GetKeyData(116);
                                CL1.Content = KeyValue6[0];
                                break;
                            case 32:    //R-Shift
                                String[] KeyValue7 = MainPage.Macro.GetKeyData(117);
                                CL1.Content = KeyValue7[0];
                                break;
                            case 64:    //R-Alt
                                String[] KeyValue8 = MainPage.Macro.GetKeyData(118);
                                CL1.Content = KeyValue8[0];
                                break;
                            case 128:    //R-Win
                                String[] KeyValue9 = MainPage.Macro.GetKeyData(119);
                                CL1.Content = KeyValue9[0];
                                break;
                        }
                    }
                    break;
                #endregion
                #region 滑鼠

                // Type 3: byte 2 selects how byte 1 is read. With 0, the codes 234, 233, 181, 182
                // and 205 become indices 9, 8, 13, 14 and 12. With 1, only 131 gives index 11;
                // with 2, only 35 gives index 10. These are the records written for Text009,
                // Text010, Text218, Text219, Text217, Text216 and Text215.
                case 3:   //Mouse
                    //combination key
                    Temp = BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile];
                    switch (Temp)
                    {
                        case 0: //Not combination key
                            Temp = BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile];
                            switch (Temp)
                            {
                                case 234:    //DPI+
                                    SingleKeyFunction.SelectedIndex = 9;
                                    break;
                                case 233:    //DPI-
                                    SingleKeyFunction.SelectedIndex = 8;
                                    break;
                                //MouseLeft、Right、Middle
                                case 181:    //Mouse Left click
                                    SingleKeyFunction.SelectedIndex = 13;
                                    break;
                                case 182:    //Mouse Right click
                                    SingleKeyFunction.SelectedIndex = 14;
                                    break;
                                case 205:    //Mouse Middle
                                    SingleKeyFunction.SelectedIndex = 12;
                                    break;
                            }
                            break;
                        case 1: //combination key
                            Temp = BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile];
                            if (Temp == 131)  //DPI Loop
                            {
                                SingleKeyFunction.SelectedIndex = 11;
                            }
                            break;
                        case 2://Scroll direction
                            Temp = BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile];
                            if (Temp == 35)
                            {
                                SingleKeyFunction.SelectedIndex = 10;
                            }
                            break;
                    }
                    //win MRB;Function
                    MRB.IsChecked = true; Function.SelectedIndex = 2;
                    //SingleKey Show//Macro Hide//Launch Hide//SenGrid Hide
                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden; Launch.Visibility = Visibility.Hidden; Macro.Visibility = Visibility.Hidden;
                    break;
                #endregion
                #region Launch
                // Type 4 is the record that SingleKeyFunction_SelectionChanged writes for Text004
                // (4, 1, 2, 0x10, 0x10). It is shown as SingleKeyFunction index 3 without checking
                // the other four bytes. The App choice in ComboBox_SelectionChanged writes type
                // 0x0F instead, which reads back through case 15.
                case 4:   //Launch
                    //window Function
                    MRB.IsChecked = true; Function.SelectedIndex = 2; SingleKeyFunction.SelectedIndex = 3;
                    //SingleKey Show//Macro Hide//Launch Hide//SenGrid Hide
                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden; Launch.Visibility = Visibility.Hidden; Macro.Visibility = Visibility.Hidden;
                    break;
                #endregion
                #region Macro
                case 6:   //Macro
                    Function.SelectedIndex = 1;
                    // The wait cursor covers the name search below and the file load that a
                    // successful match triggers.
                    this.Cursor = System.Windows.Input.Cursors.Wait;
                    // Matching uses each item's displayed text against the label text passed to
                    // the constructor, which VENTUSZ's LoadKey reads from the macro slot.
                    // Selecting an item raises MAssign_SelectionChanged, which loads that .mac
                    // file into MacroData and resets MRepeat to -1. That is why the repeat mode is
                    // set after this loop. If nothing matches, MAssign stays at -1 and WriteMacro
                    // returns false on OK or Apply.
                    for (int x = 0; x < MAssign.Items.Count; x++)
                    {
                        if (((ComboBoxItem)MAssign.Items[x]).Content.ToString() == functionText)
                        {
                            MAssign.SelectedIndex = x; break;
                        }
                    }
                    try
                    {
                        // The first byte of the button's 256-byte macro slot, at 1280 + 256 × (12
                        // × profile + button), holds the repeat mode: these are the codes
                        // MRepeat_SelectionChanged writes into MacroData[0]. When this runs from
                        // the constructor the window is not yet active, so choosing index 1 opens
                        // no count dialog and MacroData[1] keeps the count from the file.
                        switch (BProfileData[1280 + 256 * (12 * MainPage.Define.NowProfile + ButtonNum)])
                        {
                            case 4://Always
                                MRepeat.SelectedIndex = 3; break;
                            case 5://As pressed
                                MRepeat.SelectedIndex = 0; break;
                            case 7://Toggle
                                MRepeat.SelectedIndex = 2; break;
                            case 12://Specified number of times
                                MRepeat.SelectedIndex = 1; break;
                            default:
                                MRepeat.SelectedIndex = 0; break;
                        }
                    }
                    catch (SystemException) { }
                    // The cursor is reset even when the repeat lookup throws, because the catch
                    // above swallows the exception.
                    this.Cursor = null;
                    break;

                #endregion
                #region 靈敏度
                // Types 9, 10, 11, 16 and 21 become SenFunction indices 1, 2, 4, 0 and 3, the same
                // table that ComboBox_SelectionChanged index 3 uses. They are also the types
                // written for Text012, Text013, Text015, Text011 and Text014.
                case 9://DPI+
                    //window Function
                    Function.SelectedIndex = 3; SenFunction.SelectedIndex = 1;
                    //SingleKey Hide//Macro Hide//Launch Hide//SenGrid Show
                    SingleKey.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Visible; Launch.Visibility = Visibility.Hidden; Macro.Visibility = Visibility.Hidden;
                    break;
                case 10://DPI-
                    //window Function
                    Function.SelectedIndex = 3; SenFunction.SelectedIndex = 2;
                    //SingleKey Hide//Macro Hide//Launch Hide//SenGrid Show
                    SingleKey.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Visible; Launch.Visibility = Visibility.Hidden; Macro.Visibility = Visibility.Hidden;
                    break;
                case 11://DPI Loop
                    //window Function
                    Function.SelectedIndex = 3; SenFunction.SelectedIndex = 4;
                    //SingleKey Hide//Macro Hide//Launch Hide//SenGrid Show
                    SingleKey.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Visible; Launch.Visibility = Visibility.Hidden; Macro.Visibility = Visibility.Hidden;
                    break;
                case 16://Level
                    //window Function
                    Function.SelectedIndex = 3; SenFunction.SelectedIndex = 0;
                    //SingleKey Hide//Macro Hide//Launch Hide//SenGrid Show
                    SingleKey.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Visible; Launch.Visibility = Visibility.Hidden; Macro.Visibility = Visibility.Hidden;
                    break;
                case 21://三次切換
                    //window Function
                    Function.SelectedIndex = 3; SenFunction.SelectedIndex = 3;
                    //SingleKey Hide//Macro Hide//Launch Hide//SenGrid Show
                    SingleKey.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Visible; Launch.Visibility = Visibility.Hidden; Macro.Visibility = Visibility.Hidden;
                    break;
                #endregion
                #region игрок
                // Types 13, 14 and 15 read back as Function indices 5, 6 and 4. Selecting those
                // indices in ComboBox_SelectionChanged writes 0x0D, 0x0E and 0x0F, so the values
                // round-trip. These cases change no panel's visibility, so the panels keep their
                // earlier state.
                case 13://Media Play
                    Function.SelectedIndex = 5;
                    break;
                case 14://Previous Track
                    Function.SelectedIndex = 6;
                    break;
                case 15://Mute
                    Function.SelectedIndex = 4;
                    break;
                #endregion
                //All unknown functions are forced to be switched to off.
                default:
                    // Index 7 is also the choice that writes 0xFF, so an unknown type shows as off
                    // while no byte changes here.
                    Function.SelectedIndex = 7;
                    break;
            }

            // The result of RunApp replaces LaunchApp, whose two strings CancelB_MouseLeftButtonUp
            // writes back through WriteAppReg. Every reload runs this line again, so Cancel
            // restores the launch entry as it stood at the last reload, not as it stood when the
            // window opened.
            LaunchApp = MainPage.Functions.RunApp(
                MainPage.Define.NowProfile, ButtonNum, false, MainPage.Define.ModelName
                );
        }


        /// <summary>
        /// Copies Data into both the working copy and the baseline, then decodes the record. Every
        /// call discards edits that have not been sent and resets Apply's baseline to the new data.
        /// Calls come from the constructor, from WndProc and after LevelSetting closes.
        /// </summary>
        private void initData(byte[] Data)
        {
            // Both arrays are new and filled element by element, so neither shares storage with
            // Data or with each other. Later edits to BProfileData therefore never reach the
            // caller's buffer.
            BProfileData = new byte[Data.Length];
            BProfileRawData = new byte[Data.Length];
            for (int i = 0; i < Data.Length; i++)
            {
                BProfileData[i] = Data[i];
                BProfileRawData[i] = Data[i];
            }
            switchProfile();
        }
        /// <summary>
        /// Runs for every message this window receives. Messages other than 0xFF go straight to the
        /// final return. handled is never set, so WPF and the default window procedure still see
        /// each message.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {
            // 0xFF is WM_INPUT. VENTUSZ's main window also posts 0xFF to this window with wParam
            // 0xA203 (profile switch, NowProfile already set) or 0xA303 (active level in the low
            // byte of lParam); those are handled here, passed on to an open LevelSetting, and not
            // read as raw input.
            if (Msg == 0xFF)
            {
                switch ((int)wParam)
                {
                    // Profile switch: the dialog is rebuilt from the shared buffer, which discards
                    // edits. The unchanged message is then posted to the first owned window, so an
                    // open LevelSetting or MacroCount gets it as well. Returning here keeps lParam
                    // from being read as a raw-input handle below.
                    case 0xA203:
                        Cursor = System.Windows.Input.Cursors.Wait;
                        initData(EEPROM.EEPROMAddress.ProfileData);
                        Cursor = null;
                        if (OwnedWindows.Count > 0)
                        {
                            MainPage.NativeMethods.PostMessage(new WindowInteropHelper(OwnedWindows[0]).Handle, 0xFF, wParam, lParam);
                        }
                        return IntPtr.Zero;
                    // 0xA303 changes byte 6 of the current profile only in the working copy, not
                    // in the baseline. Apply and OK afterwards see that byte as changed and send
                    // it. A low byte above 3 leaves byte 6 unchanged, but the message is still
                    // forwarded.
                    case 0xA303:
                        // Values 0 to 3 become 0x40 to 0x43 in byte 6, as the main window stores
                        // them.
                        switch ((int)lParam & 0xFF)
                        {
                            case 0x00:
                                BProfileData[256 * MainPage.Define.NowProfile + 6] = 0x40;
                                break;
                            case 0x01:
                                BProfileData[256 * MainPage.Define.NowProfile + 6] = 0x41;
                                break;
                            case 0x02:
                                BProfileData[256 * MainPage.Define.NowProfile + 6] = 0x42;
                                break;
                            case 0x03:
                                BProfileData[256 * MainPage.Define.NowProfile + 6] = 0x43;
                                break;
                        }
                        if (OwnedWindows.Count > 0)
                        {
                            MainPage.NativeMethods.PostMessage(new WindowInteropHelper(OwnedWindows[0]).Handle, 0xFF, wParam, lParam);
                        }
                        return IntPtr.Zero;
                }
                // Raw-input path. Functions.GetRawData parses the input that lParam names. The
                // code below uses RawData[0][1] as the input type (1 for the keyboard, 2 in the
                // device check), RawData[0][2] as the device handle, and RawData[3][0] as the
                // value the device check formats.
                ArrayList[] RawData = Functions.GetRawData(lParam);
                UInt32 dwSize = 0;
                // GetRawInputDeviceInfo is called twice. The first call, with a null buffer, only
                // fills dwSize; the second fills a buffer of that size. The result is read as an
                // ANSI string and the buffer is freed at once.
                RawHIDInput.GetRawInputDeviceInfo((IntPtr)RawData[0][2], 0x20000007, IntPtr.Zero, ref dwSize);
                IntPtr pData = Marshal.AllocHGlobal((int)dwSize);
                RawHIDInput.GetRawInputDeviceInfo((IntPtr)RawData[0][2], 0x20000007, pData, ref dwSize);
                String devicePath = Marshal.PtrToStringAnsi(pData);
                Marshal.FreeHGlobal(pData);
                //(VID,PID) 實際上應該沒有大小寫分別所以強制轉大寫
                devicePath = devicePath.ToUpper();

                //Keyboard
                if (Convert.ToInt32(RawData[0][1]) == 0x01)
                {
                    // Keys are captured only while the keyboard radio button KRB is checked. With
                    // MRB checked, keystrokes pass through without changing the record.
                    if (KRB.IsChecked.Value)
                    {
                        // initKeyDatax runs before every RecordMacro call. Only events whose
                        // Action equals MainPage.Language.S75 change the record; other events are
                        // read and dropped.
                        MainPage.Macro.initKeyDatax();
                        KeyData = MainPage.Macro.RecordMacro(hwnd, Msg, wParam, lParam); //傳遞
                        if (KeyData.Action == MainPage.Language.S75)
                        {
                            AL1.Content = KeyData.Button;
                            // Each captured key replaces the whole record with type 2. A modifier
                            // is stored as its bit in byte 1 with key code 0: L-Ctrl 1, L-Shift 2,
                            // L-Alt 4, L-Win 8, R-Ctrl 16, R-Shift 32, R-Alt 64, R-Win 128. Any
                            // other key gets 0 in byte 1 and GetKeyScanCode's result in byte 2.
                            // Captures never combine, so pressing Ctrl and then A stores only A.
                            if (KeyData.Button == "L-Ctrl")
                            {
                                BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;//Map button type
                                BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 1;//map button value
                                BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                                BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                                BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            }
                            else if (KeyData.Button == "L-Shift")
                            {
                                BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 2;
                                BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                                BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                                BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            }
                            else if (KeyData.Button == "L-Alt")
                            {
                                BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 4;
                                BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                                BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                                BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            }
                            else if (KeyData.Button == "L-Win")
                            {
                                BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 8;
                                BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                                BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                                BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            }
                            else if (KeyData.Button == "R-Ctrl")
                            {
                                BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 16;
                                BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                                BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                                BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            }
                            else if (KeyData.Button == "R-Shift")
                            {
                                BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 32;
                                BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                                BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                                BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            }
                            else if (KeyData.Button == "R-Alt")
                            {
                                BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 64;
                                BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                                BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                                BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            }
                            else if (KeyData.Button == "R-Win")
                            {
                                BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 128;
                                BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                                BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                                BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            }
                            else
                            {
                                BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                                BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                                BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = MainPage.Macro.GetKeyScanCode(
                                    KeyData.Button, KeyData.Action);
                                BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                                BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0;
                            }
                            // A capture enables both buttons at once. It also puts text in AL1,
                            // which MRB_Checked requires in keyboard mode.
                            ApplyB.IsEnabled = true;
                            OKB.IsEnabled = true;
                        }
                    }
                }

                //Custom VID,PID features//VID, 4 bytes,A303, custom LED。VID, 4 bytes,A203, swithProfile
                if (devicePath.Contains("PID_1009") && devicePath.Contains("VID_264A"))
                {
                    Int32 i = Convert.ToInt32(RawData[0][1]);
                    if (i == 0x02)
                    {
                        String data = string.Format("{0:X12}", RawData[3][0]);
                        if (data.Length > 4)
                        {
                            if (data.Substring(data.Length - 4, 4) == "A303")
                            {//Custom LED
                                switch (Convert.ToInt16(data.Substring(6, 2), 16))
                                {
                                    case 0x00:
                                        BProfileData[256 * MainPage.Define.NowProfile + 6] = 0x40;
                                        break;
                                    case 0x01:
                                        BProfileData[256 * MainPage.Define.NowProfile + 6] = 0x41;
                                        break;
                                    case 0x02:
                                        BProfileData[256 * MainPage.Define.NowProfile + 6] = 0x42;
                                        break;
                                    case 0x03:
                                        BProfileData[256 * MainPage.Define.NowProfile + 6] = 0x43;
                                        break;
                                }
                            }
                            else if (data.Substring(data.Length - 4, 4) == "A203")
                            {//Library switchover 
                                // NowProfile is set before initData, so the reload decodes the new
                                // profile's record. Unlike the posted 0xA203 message, this path
                                // forwards nothing to owned windows.
                                MainPage.Define.NowProfile = Convert.ToByte(data.Substring(6, 2), 16);
                                initData(EEPROM.EEPROMAddress.ProfileData);
                            }

                        }
                    }
                }
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Registers this window for raw input and hooks WndProc, both through the window handle,
        /// which exists by this point. Loaded runs after the constructor, so disabling ApplyB and
        /// OKB here overrides any enabling done while switchProfile set the first selections. Both
        /// stay disabled until an edit.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //Register IntPtr
            Functions.RegRawInput2(new System.Windows.Interop.WindowInteropHelper(this).Handle);
            HwndSource source = HwndSource.FromHwnd(new System.Windows.Interop.WindowInteropHelper(this).Handle);
            source.AddHook(WndProc);
            ApplyB.IsEnabled = false;
            OKB.IsEnabled = false;
        }

        /// <summary>
        /// Dragging starts only inside the top strip, 545 wide and 33 high. DragMove throws
        /// InvalidOperationException if the left button is no longer down, and that exception is
        /// ignored.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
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

        private void Window_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            WindowMouseXY = System.Windows.Input.Mouse.GetPosition(this);
        }

        //Store the launch application of this button in the registry
        private void WriteAppReg(String App, String AppName)
        {
            // Writes at once, not on Apply or OK. CreateSubKey opens the per-model subkey under
            // HKEY_CURRENT_USER and creates it if it is missing. The value names carry profile and
            // button: profile 1, button 2 uses Profile1Button2App and Profile1Button2AppName.
            Microsoft.Win32.RegistryKey AppKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(
                "Software\\PelbeRex\\GAMING MOUSE\\" + MainPage.Define.ModelName);
            AppKey.SetValue("Profile" + MainPage.Define.NowProfile + "Button" + ButtonNum + "App", App);
            AppKey.SetValue("Profile" + MainPage.Define.NowProfile + "Button" + ButtonNum + "AppName", AppName);
            AppKey.Close();
        }

        #region ApplyB OKB CancelB
        /// <summary>
        /// Hover swaps the label's image between KeyButtonON.png and KeyButtonOFF.png. The cast
        /// requires the sender to be a Label.
        /// </summary>
        private void ApplyB_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            LabelSet.BackGround((System.Windows.Controls.Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), Color1);
        }

        private void ApplyB_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            LabelSet.BackGround((System.Windows.Controls.Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), Color1);
        }

        /// <summary>
        /// Marking the press handled stops the routed event from bubbling further, so ancestor
        /// handlers that skip handled events do not run.
        /// </summary>
        private void ApplyB_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Cancel returns the device to the shared copy, not to the baseline. A byte is sent back
        /// when the working copy or the baseline differs from EEPROM.EEPROMAddress.ProfileData, so
        /// values that Apply already sent are undone as well, while bytes stored by OK are not. The
        /// whole buffer is scanned, but WriteMacro keeps the macro area of the shared copy in step.
        /// The final packet sends the low hex digit of byte 6: 0x42 sends 2.
        /// </summary>
        private void CancelB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            //If there is a direct change, update the current firmware to the original setting.
            for (int i = 0; i < BProfileData.Length; i++)
            {
                // Worked example: Apply sent 0x05 at index 60 while the shared copy still holds
                // 0x02. The baseline differs there, so index 60 is set back to 0x02 and sent
                // again.
                if (BProfileData[i] != EEPROM.EEPROMAddress.ProfileData[i] || BProfileRawData[i] != EEPROM.EEPROMAddress.ProfileData[i])
                {
                    BProfileData[i] = EEPROM.EEPROMAddress.ProfileData[i];
                    Functions.SetFeature(new byte[] { 0, 0xC4, 0x0F, 0x00, (byte)i, BProfileData[i] }, MainPage.Define.MouseDevice, 9);
                }
            }
            //Restore the original launch application
            WriteAppReg(LaunchApp[0], LaunchApp[1]);

            //Write ‘Current Configuration’: the active level, the low digit of byte 6
            Functions.SetFeature(new byte[] { 0, 0xC4, 0x0F, 0x01, Convert.ToByte(string.Format("{0:X2}", BProfileData[256 * MainPage.Define.NowProfile + 6]).Substring(1, 1), 16) }, MainPage.Define.MouseDevice, 9);

            // Setting DialogResult closes the window, which requires it to have been opened with
            // ShowDialog.
            DialogResult = false;
        }

        //Write Macro
        private Boolean WriteMacro()
        {
            // Only the macro function (Function index 1) writes macro bytes. It returns false with
            // nothing sent when no macro file or no repeat mode is chosen, and OK and Apply then
            // stop with the dialog still open. For every other function the macro step is skipped
            // and only the final packet is sent.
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
                //更新宏
                for (int i = 0; i < MacroData.Length; i++)
                {
                    // Each macro byte goes to the working copy, the baseline and the shared copy,
                    // and then to the device. The device address is 8192 + 256 × slot + i, sent
                    // low byte first. Worked example: profile 0, button 2, i = 0 uses buffer index
                    // 1792 and device address 8704, sent as 0x00, 0x22. The count is
                    // MacroData.Length: 292 before any file is loaded, the file's size after one
                    // is.
                    BProfileData[1280 + 256 * (12 * MainPage.Define.NowProfile + ButtonNum) + i] = MacroData[i];
                    BProfileRawData[1280 + 256 * (12 * MainPage.Define.NowProfile + ButtonNum) + i] = MacroData[i];
                    // The shared copy is updated as well: VENTUSZ's LoadKey reads the macro name
                    // from it, and its WriteProfileData saves the macro area from it. As the
                    // baseline matches too, Cancel finds no macro byte to send back.
                    EEPROM.EEPROMAddress.ProfileData[1280 + 256 * (12 * MainPage.Define.NowProfile + ButtonNum) + i] = MacroData[i];
                    Functions.SetFeature(new byte[] { 0, 0xDE,
                            (Byte)((8192 + 256 * (12 * MainPage.Define.NowProfile + ButtonNum) + i) % 256),
                            (Byte)((8192 + 256 * (12 * MainPage.Define.NowProfile + ButtonNum) + i) / 256),
                            MacroData[i] }, MainPage.Define.MouseDevice, 9);
                }
            }

            // This packet goes out on every successful call, even when no macro was written, and
            // always before OK or Apply send their profile bytes.
            Functions.SetFeature(new byte[] { 0, 0xC4, 0x02, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9);
            return true;
        }

        /// <summary>
        /// The wait cursor is set through Mouse.OverrideCursor, so it has to be reset on both
        /// exits. A failed WriteMacro leaves the dialog open and nothing changed.
        /// </summary>
        private void OKB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            if (!WriteMacro())
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                return;
            }
            //If the first 256 bytes of the profile are different
            for (int i = 0; i < 256; i++)
            {
                // OK compares with the shared copy in EEPROM.EEPROMAddress.ProfileData and updates
                // it, which Apply never does. Only the current profile's 256 bytes are checked.
                // The offset sent is inside that profile and fits one byte: the type byte of
                // button 2 goes out as 55 + 10 = 65.
                if (BProfileData[i + 256 * MainPage.Define.NowProfile]
                    !=
                    EEPROM.EEPROMAddress.ProfileData[i + 256 * MainPage.Define.NowProfile] || BProfileRawData[i + 256 * MainPage.Define.NowProfile] != BProfileData[i + 256 * MainPage.Define.NowProfile])
                {

                    EEPROM.EEPROMAddress.ProfileData[i + 256 * MainPage.Define.NowProfile]
                        = BProfileData[i + 256 * MainPage.Define.NowProfile];
                    Functions.SetFeature(new byte[] { 0, 0xC4, 0x0F, 0x00, (byte)(i), 
                BProfileData[i + 256 * MainPage.Define.NowProfile] }, MainPage.Define.MouseDevice, 9);
                }
            }

            Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            // Closes with true. By now the current profile's 256 bytes and, for a macro, its slot
            // are stored in the shared copy.
            DialogResult = true;
        }
        /// <summary>
        /// Apply compares only with the baseline and moves it forward; it never writes the shared
        /// copy. Afterwards ApplyB is disabled but OKB stays enabled. OK can then still store the
        /// applied bytes, which still differ from the shared copy, and Cancel would instead send
        /// those bytes back.
        /// </summary>
        private void ApplyB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            if (!WriteMacro())
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                return;
            }
            //If the first 256 bytes of the profile are different
            for (int i = 0; i < 256; i++)
            {
                // Worked example: after the linked slider of button 0 in profile 0 moves, indexes
                // 56, 57 and 59 differ from the baseline. Packets go out with offsets 56, 57 and
                // 59, and the other 253 bytes are skipped.
                if (BProfileData[i + 256 * MainPage.Define.NowProfile]
                    !=
                    BProfileRawData[i + 256 * MainPage.Define.NowProfile])
                {
                    BProfileRawData[i + 256 * MainPage.Define.NowProfile] = BProfileData[i + 256 * MainPage.Define.NowProfile];
                    Functions.SetFeature(new byte[] { 0, 0xC4, 0x0F, 0x00, (byte)(i), 
                BProfileData[i + 256 * MainPage.Define.NowProfile] }, MainPage.Define.MouseDevice, 9);
                }
            }

            Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            ApplyB.IsEnabled = false;
        }
        #endregion

        #region SenSlider LinkB SingleKeyFunction Level

        /// <summary>
        /// The label's current image is the link state. LinkOFF.png goes with the single linked
        /// slider and LinkON.png with the split X and Y sliders, as
        /// SingleKeyFunction_SelectionChanged sets them. Each click flips both the panels and the
        /// image. The cast requires the background to be an ImageBrush.
        /// </summary>
        private void LinkB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            String LinkB2ImageSource = ((((System.Windows.Controls.Label)sender).Background) as ImageBrush).ImageSource.ToString();
            if (LinkB2ImageSource.Contains("LinkOFF.png") == true)
            {
                //Unlink X and Y
                if (((System.Windows.Controls.Label)sender).Name == "LinkB2")
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    // Both split sliders start at the linked value, so X and Y begin equal.
                    SenSliderX.Value = SenSlider.Value;
                    SenSliderY.Value = SenSlider.Value;

                }
                LabelSet.BackGround((System.Windows.Controls.Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/LinkON.png", UriKind.Absolute), Color1);

            }
            else if (LinkB2ImageSource.Contains("LinkON.png") == true)
            {
                if (((System.Windows.Controls.Label)sender).Name == "LinkB2")
                {
                    SenSliderGrid.Visibility = Visibility.Hidden;
                    SenSlider.Visibility = Visibility.Visible;
                    XY.Visibility = Visibility.Visible;
                    // Relinking takes X's value; Y's value is dropped.
                    SenSlider.Value = SenSliderX.Value;
                }
                LabelSet.BackGround((System.Windows.Controls.Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/LinkOFF.png", UriKind.Absolute), Color1);
            }
            // Both buttons are enabled on every click, even though the link toggle itself writes
            // no record byte.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        private void SenSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            //PathSlider：When GUI initializes the DPI text, its XY coordinates are not initialized
            if (X != null && Y != null && XY != null)
            {
                ((System.Windows.Controls.Slider)sender).Value = Convert.ToInt32(((System.Windows.Controls.Slider)sender).Value);
                // The rounding above re-enters this handler once with a whole number.
                // Convert.ToInt32 rounds halves to even, so 2.5 becomes 2. A slider value v is
                // shown as v * 100, so the range 1 to 110 shows 100 to 11000.
                if (((System.Windows.Controls.Slider)sender).Name == "SenSliderX")
                {

                    // The value label moves 3 pixels per step from 11, so a value of 10 puts X at
                    // 38 and shows 1000.
                    X.Margin = new System.Windows.Thickness(11 + (((System.Windows.Controls.Slider)sender).Value - 1) * 3, 4, 0, 0);
                    X.Content = ((System.Windows.Controls.Slider)sender).Value * 100;
                    // Byte 1 holds the X code from A95_225PathDPIValue; the Y slider writes byte
                    // 2, and the linked slider writes both.
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] =
                        Functions.A95_225PathDPIValue(((System.Windows.Controls.Slider)sender).Value);


                }
                else if (((System.Windows.Controls.Slider)sender).Name == "SenSliderY")
                {
                    Y.Margin = new System.Windows.Thickness(11 + (((System.Windows.Controls.Slider)sender).Value - 1) * 3, 33, 0, 0);
                    Y.Content = ((System.Windows.Controls.Slider)sender).Value * 100;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] =
                        Functions.A95_225PathDPIValue(((System.Windows.Controls.Slider)sender).Value);
                }
                else if (((System.Windows.Controls.Slider)sender).Name == "SenSlider")
                {
                    // The linked label starts lower and further right, at 109 and 178, with the
                    // same 3-pixel step.
                    XY.Margin = new System.Windows.Thickness(109 + (((System.Windows.Controls.Slider)sender).Value - 1) * 3, 178, 0, 0);
                    XY.Content = ((System.Windows.Controls.Slider)sender).Value * 100;

                    // The linked slider also writes byte 4 here, but the flag block below always
                    // replaces it with 0x03 or 0x00.
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] =
                        Functions.A95_225PathDPIValue(((System.Windows.Controls.Slider)sender).Value);
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] =
                        Functions.A95_225PathDPIValue(((System.Windows.Controls.Slider)sender).Value);
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] =
                        Functions.A95_225PathDPIValue(((System.Windows.Controls.Slider)sender).Value);
                }
                // Byte 4 holds one flag per axis for values above 57: bit 0 for X, bit 1 for Y,
                // and both bits (0x03) for the linked slider. At 57 or below the flag is cleared.
                // The split sliders pass only their own bit index to SetByteBit.
                if (((System.Windows.Controls.Slider)sender).Value > 57 && ((System.Windows.Controls.Slider)sender).Name == "SenSliderX")
                {
                    // Worked example: starting from 0x00 in byte 4, X at 60 gives 0x01, and Y at
                    // 70 then gives 0x03. Y at 40 would clear bit 1 instead. The linked slider
                    // sets the whole byte rather than one bit.
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] =
                        Functions.SetByteBit(BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile], 0, "1");
                }
                else if (((System.Windows.Controls.Slider)sender).Value > 57 && ((System.Windows.Controls.Slider)sender).Name == "SenSliderY")
                {
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] =
                        Functions.SetByteBit(BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile], 1, "1");
                }
                else if (((System.Windows.Controls.Slider)sender).Value > 57 && ((System.Windows.Controls.Slider)sender).Name == "SenSlider")
                {
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x03;
                }
                else if (((System.Windows.Controls.Slider)sender).Value <= 57 && ((System.Windows.Controls.Slider)sender).Name == "SenSliderX")
                {
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] =
                        Functions.SetByteBit(BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile], 0, "0");
                }
                else if (((System.Windows.Controls.Slider)sender).Value <= 57 && ((System.Windows.Controls.Slider)sender).Name == "SenSliderY")
                {
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] =
                        Functions.SetByteBit(BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile], 1, "0");
                }
                else if (((System.Windows.Controls.Slider)sender).Value <= 57 && ((System.Windows.Controls.Slider)sender).Name == "SenSlider")
                {
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
            }
            // Every change enables ApplyB and OKB, including the rounding re-entry and changes
            // that arrive while the labels are still null.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        /// <summary>
        /// Handles the function list. The sender's index picks the group, rewrites the record for
        /// groups with a fixed value, and shows one panel. Indices 4 to 7 write types 0x0F, 0x0D,
        /// 0x0E and 0xFF, which switchProfile reads back as 4, 5, 6 and 7. Index 2 writes nothing
        /// and does not enable ApplyB or OKB. An index of -1 or above 7 changes nothing.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            int Index = ((System.Windows.Controls.ComboBox)sender).SelectedIndex;
            switch (Index)
            {
                default:
                    break;
                case 0://Keyboard
                    // Index 0 writes a fixed record chosen by the button. Buttons 0 to 4 get type
                    // 1 with bits 1, 2, 4, 8 and 16, button 5 gets type 9, button 6 type 0x0A, and
                    // buttons 7 and 8 type 0xFF. A higher ButtonNum keeps its bytes, yet the
                    // panels are still hidden and the buttons enabled.
                    switch (ButtonNum)
                    {
                        case 0:
                            BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                            BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                            BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                            break;
                        case 1:
                            BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                            BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                            BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                            break;
                        case 2:
                            BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                            BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x04;
                            BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                            break;
                        case 3:
                            BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                            BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x08;
                            BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                            break;
                        case 4:
                            BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                            BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x10;
                            BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                            break;
                        case 5:
                            BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x09;
                            BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                            break;
                        case 6:
                            BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x0A;
                            BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                            break;
                        case 7:
                        case 8:
                            BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0xFF;
                            BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                            BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                            break;
                        default:
                            break;
                    }
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                #region 巨集
                case 1://Macro
                    // ListMacro clears and refills MAssign, which also clears its selection, so
                    // WriteMacro fails until a macro is picked again. The record becomes type 6
                    // with zero data; the macro content itself is written later by WriteMacro.
                    ListMacro();  //Refresh the macro list.
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x06;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Visible;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                #endregion
                #region Single key
                case 2://Single key
                   //Select the mouse button if neither button is selected.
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
                #endregion
                #region Mouse Keys
                case 3://Mouse Keys
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;

                    // Index 3 writes no bytes; it only mirrors the current type into SenFunction.
                    // A type outside the five codes shows DPI+ (index 1), while the record keeps
                    // its old type.
                    switch (BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile])
                    {
                        case 0x09://DPI+
                            SenFunction.SelectedIndex = 1;
                            break;
                        case 0x0A://DPI-
                            SenFunction.SelectedIndex = 2;
                            break;
                        case 0x0b://Level Loop
                            SenFunction.SelectedIndex = 4;
                            break;
                        case 0x10://Level Settings
                            SenFunction.SelectedIndex = 0;
                            break;
                        case 0x15://3x Cut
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
                #endregion
                #region Api App
                case 4://App
                    // Type 0x0F with zero data. The program to launch is stored separately in the
                    // registry by Level_Copy_MouseLeftButtonUp.
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x0F;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                #endregion
                #region Direct switch related key settings
                // Types 0x0D, 0x0E and 0xFF with zero data, which switchProfile reads back as
                // Function indices 5, 6 and 7.
                case 5:
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x0D;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 6:
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x0E;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 7:
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0xFF;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                    #endregion
            }
        }
        #region LLevel
        private void Level_Copy_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Hover images for the launch picker label; the cast requires the sender to be a Label.
        /// </summary>
        private void Level_Copy_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            LabelSet.BackGround((System.Windows.Controls.Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyAssLaunchON.png", UriKind.Absolute), Color1);
        }

        private void Level_Copy_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            LabelSet.BackGround((System.Windows.Controls.Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyAssLaunchOFF.png", UriKind.Absolute), Color1);
        }

        /// <summary>
        /// SelectLinkFile returns two strings that go straight to the registry through WriteAppReg,
        /// before Apply or OK. Cancel writes back the pair saved in LaunchApp. No record byte
        /// changes here; the 0x0F type comes from ComboBox_SelectionChanged index 4.
        /// </summary>
        private void Level_Copy_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            String[] OpenF = MainPage.WinFormControls.SelectLinkFile(false);
            WriteAppReg(OpenF[0], OpenF[1]);
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        /// <summary>
        /// LevelSetting receives the working copy and runs modally. Afterwards initData reloads
        /// from the shared EEPROM.EEPROMAddress.ProfileData. Any edits this dialog held that were
        /// not sent are replaced by the shared values, and the baseline moves to them as well.
        /// </summary>
        private void Level_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            LevelSet = new LevelSetting(BProfileData);
            LevelSet.Owner = this;
            LevelSet.ShowDialog();
            initData(EEPROM.EEPROMAddress.ProfileData);
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }
        #endregion

        #endregion

        #region MAssign MRepeat
        /// <summary>
        /// Writes the repeat mode into the first two bytes of MacroData: index 0 gives 5, 0; index
        /// 2 gives 7, 0; index 3 gives 4, 0; index 1 gives 0x0C and a count. These are the codes
        /// that switchProfile maps back to indices. Any choice enables ApplyB and OKB, and -1
        /// disables them again.
        /// </summary>
        private void MRepeat_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
            switch (MRepeat.SelectedIndex)
            {
                #region Always
                case 0:
                    MacroData[0] = 0X05;
                    MacroData[1] = 0X00;
                    break;
                #endregion
                #region custom
                case 1:
                    // The count dialog opens only while this window is active. Worked example: if
                    // the dialog is accepted with MainPage.Define.RepeatCount at 3, MacroData
                    // starts with 0x0C, 3. If it is dismissed, the selection goes back to index 0,
                    // which re-enters this handler and writes 5, 0.
                    if (IsActive) //If it is active
                    {
                        MacroWindow = new MacroCount();
                        MacroWindow.Owner = this;
                        MacroWindow.ShowDialog();
                        if (MacroWindow.DialogResult.Value)
                        {
                            MacroData[1] = MainPage.Define.RepeatCount;
                            MacroData[0] = 0X0C;
                        }
                        else
                        {
                            MRepeat.SelectedIndex = 0;
                        }
                    }
                    break;
                #endregion
                #region Holde
                case 2:
                    MacroData[1] = 0X00;
                    MacroData[0] = 0X07;
                    break;
                #endregion
                #region On/Off
                case 3:
                    MacroData[0] = 0X04;
                    MacroData[1] = 0X00;
                    break;
                #endregion
                case -1:
                    ApplyB.IsEnabled = false;
                    OKB.IsEnabled = false;
                    break;
            }
        }

        /// <summary>
        /// Loads the chosen macro file, then clears the repeat selection to force a new choice. The
        /// repeat choice must follow the file load, because MRepeat_SelectionChanged writes
        /// MacroData[0] and [1], and a later load would overwrite them.
        /// </summary>
        private void MAssign_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Nothing happens when the selection is cleared, as it is when ListMacro calls
            // Items.Clear.
            if (MAssign.SelectedIndex > -1)
            {
                ComboBoxItem temp = (ComboBoxItem)MAssign.Items[MAssign.SelectedIndex];
                // This replaces MacroData with the whole file, whatever its length. The path is
                // rebuilt from the tooltip, the full relative name.
                MacroData = System.IO.File.ReadAllBytes(MainPage.Define.MacroFolder + temp.ToolTip + ".mac");
                MRepeat.IsEnabled = true;
                MRepeat.SelectedIndex = -1;
            }
        }
        #endregion

        #region
        /// <summary>
        /// Sets the record from the chosen item's text, compared with the MainPage.Language
        /// strings, so item order does not matter but the text must match exactly. The handler
        /// reads only its sender, so any combo box with these texts can share it. An unmatched item
        /// writes nothing but still enables ApplyB and OKB.
        /// </summary>
        private void SingleKeyFunction_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (((System.Windows.Controls.ComboBox)sender).SelectedIndex > -1)
            {
                System.Windows.Controls.ComboBoxItem temp = (System.Windows.Controls.ComboBoxItem)((System.Windows.Controls.ComboBox)sender).Items[((System.Windows.Controls.ComboBox)sender).SelectedIndex];
                // Text001, Text002, Text003, Text005 and Text006 write type 1 with one modifier
                // bit, 1, 2, 4, 8 or 16. switchProfile decodes these as SingleKeyFunction indices
                // 0, 1, 2, 4 and 5.
                if (temp.Content.ToString() == MainPage.Language.Text001)
                {
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
                else if (temp.Content.ToString() == MainPage.Language.Text002)
                {
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
                else if (temp.Content.ToString() == MainPage.Language.Text003)
                {
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x04;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
                else if (temp.Content.ToString() == MainPage.Language.Text004)
                {
                    // Text004 writes the only type 4 record, which switchProfile shows as index 3
                    // in the mouse group.
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x04;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x10;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x10;
                }
                else if (temp.Content.ToString() == MainPage.Language.Text005)
                {
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x08;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
                else if (temp.Content.ToString() == MainPage.Language.Text006)
                {
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x10;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
                else if (temp.Content.ToString() == MainPage.Language.Text007)
                {
                    // Text007 and Text008 write type 0 with 0 or 1 in byte 1, which read back as
                    // indices 6 and 7.
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
                else if (temp.Content.ToString() == MainPage.Language.Text008)
                {
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
                else if (temp.Content.ToString() == MainPage.Language.Text009)
                {
                    // Text009 and Text010 write type 3 with 0xEA or 0xE9 and 0 in byte 2, which
                    // read back as indices 9 and 8.
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x03;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0xEA;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
                else if (temp.Content.ToString() == MainPage.Language.Text010)
                {
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x03;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0xE9;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
                else if (temp.Content.ToString() == MainPage.Language.Text011)
                {
                    // Equal X and Y codes mean the linked state: one slider and LinkOFF.png;
                    // otherwise the split sliders and LinkON.png. Each slider value is rebuilt
                    // from its code and one flag bit of byte 4, bit 0 for X and bit 1 for Y, the
                    // bits that SenSlider_ValueChanged sets above 57. Unlike the other entries,
                    // this one keeps bytes 1 to 4 and changes only the type, to 0x10, after the
                    // sliders are set.
                    if (BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] ==
                        BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile])
                    {
                        Level.Visibility = Visibility.Hidden;
                        SenSlider.Visibility = Visibility.Visible;
                        ENXY.Visibility = Visibility.Visible;
                        LinkB2.Visibility = Visibility.Visible;
                        SenSliderGrid.Visibility = Visibility.Visible;
                        XY.Visibility = Visibility.Visible;

                        try
                        {
                            SenSlider.Value = Functions.A95_225PathSliderValue(BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile], Functions.ReturnBitData(BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile], 0));
                        }
                        catch (SystemException)
                        {
                            // If A95_225PathSliderValue cannot convert a byte, both axes are reset
                            // to 1.
                            BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                            BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                        }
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
                            SenSliderX.Value = Functions.A95_225PathSliderValue(BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile], Functions.ReturnBitData(BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile], 0));
                            SenSliderY.Value = Functions.A95_225PathSliderValue(BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile], Functions.ReturnBitData(BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile], 1));
                        }
                        catch (SystemException)
                        {
                            BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                            BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                        }

                        LabelSet.BackGround(LinkB2, new Uri("pack://application:,,,/Resources/VENTUSX/LinkON.png", UriKind.Absolute), Color1);
                    }

                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x10;

                }
                else if (temp.Content.ToString() == MainPage.Language.Text012)
                {
                    // Text012, Text013 and Text015 write types 9, 0x0A and 0x0B with zero data and
                    // show the Level control. Text014 writes 0x15 with 1 in byte 1 and hides every
                    // sensitivity control.
                    Level.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    ENXY.Visibility = Visibility.Hidden;
                    LinkB2.Visibility = Visibility.Hidden;
                    SenSliderGrid.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x09;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
                else if (temp.Content.ToString() == MainPage.Language.Text013)
                {
                    Level.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    ENXY.Visibility = Visibility.Hidden;
                    LinkB2.Visibility = Visibility.Hidden;
                    SenSliderGrid.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x0A;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
                else if (temp.Content.ToString() == MainPage.Language.Text014)
                {
                    Level.Visibility = Visibility.Hidden;
                    SenSlider.Visibility = Visibility.Hidden;
                    ENXY.Visibility = Visibility.Hidden;
                    LinkB2.Visibility = Visibility.Hidden;
                    SenSliderGrid.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x15;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
                else if (temp.Content.ToString() == MainPage.Language.Text015)
                {
                    Level.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    ENXY.Visibility = Visibility.Hidden;
                    LinkB2.Visibility = Visibility.Hidden;
                    SenSliderGrid.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x0B;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }

                //Mouse Key
                else if (temp.Content.ToString() == MainPage.Language.Text215)
                {
                    // The mouse-key entries write type 3, and byte 2 tells switchProfile how to
                    // read byte 1: 2 for 0x23, 1 for 0x83, and 0 for 0xCD, 0xB5 and 0xB6.
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x03;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x23;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
                else if (temp.Content.ToString() == MainPage.Language.Text216)
                {
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x03;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x83;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
                else if (temp.Content.ToString() == MainPage.Language.Text217)
                {
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x03;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0xCD;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
                else if (temp.Content.ToString() == MainPage.Language.Text218)
                {
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x03;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0xB5;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
                else if (temp.Content.ToString() == MainPage.Language.Text219)
                {
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x03;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0xB6;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }

                //Keyboard
                else if (temp.Content.ToString() == MainPage.Language.Text220)
                {
                    // The keyboard presets write type 2, with a modifier mask in byte 1 and a key
                    // code in byte 2. switchProfile matches them back to SingleKeyFunction2
                    // indices 0 to 9 in this order: 0x4F, 0x50, 0x51, 0x52, 0x4A with 4, 0x3E, 6
                    // with 1, 0x19 with 1, 0x2B with 4, and 7 with 8.
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x4F;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
                else if (temp.Content.ToString() == MainPage.Language.Text221)
                {
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x50;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
                else if (temp.Content.ToString() == MainPage.Language.Text222)
                {
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x51;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
                else if (temp.Content.ToString() == MainPage.Language.Text223)
                {
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x52;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
                else if (temp.Content.ToString() == MainPage.Language.Text224)
                {
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x04;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x4A;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
                else if (temp.Content.ToString() == MainPage.Language.Text225)
                {
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x3E;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
                else if (temp.Content.ToString() == MainPage.Language.Text228)
                {
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x06;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
                else if (temp.Content.ToString() == MainPage.Language.Text229)
                {
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x01;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x19;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
                else if (temp.Content.ToString() == MainPage.Language.Text230)
                {
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x04;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x2B;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
                else if (temp.Content.ToString() == MainPage.Language.Text231)
                {
                    BProfileData[B1Byte[0] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x02;
                    BProfileData[B1Byte[1] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x08;
                    BProfileData[B1Byte[2] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x07;
                    BProfileData[B1Byte[3] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                    BProfileData[B1Byte[4] + 5 * ButtonNum + 256 * MainPage.Define.NowProfile] = 0x00;
                }
            }
            // Reached for every non-negative selection, whether or not an entry matched.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        #endregion

        #region Keyboard operation
        /// <summary>
        /// Decides which picker is usable from the two radio buttons, testing MRB first. In mouse
        /// mode, OK and Apply follow SingleKeyFunction's selection. In keyboard mode the AL1 test
        /// runs last and decides: with SingleKeyFunction2 at index 3 but AL1 empty, both stay
        /// disabled; with text in AL1, they are enabled even when no preset is chosen.
        /// </summary>
        private void MRB_Checked(object sender, RoutedEventArgs e)
        {
            #region Select the mouse function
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
            #endregion
            #region  Select the keyboard function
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
                // Only a key captured in WndProc fills AL1, and switchProfile clears it. After a
                // reload, keyboard mode therefore needs a new capture before this handler enables
                // OK and Apply.
                if (AL1.Content.ToString() == "")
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
            #endregion
        }



        #endregion
    }


}
