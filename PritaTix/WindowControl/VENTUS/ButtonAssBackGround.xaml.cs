/*
 * Edits what one mouse button does in the active profile and sends the result to the device as HID
 * feature reports. The constructor copies the profile bytes into a working array and a baseline
 * array. switchProfile then turns the button's type byte (offset 14 + ButtonNum) and its four
 * parameter bytes (offset 25 + 4 × ButtonNum) into combo box, radio button and panel state. The
 * selection handlers, slider handler and raw-input hook write the user's choices back into the
 * working array. Apply sends bytes that differ from the baseline, OK also folds them into the
 * shared EEPROMAddress copies, and Cancel sends the shared copy back; macro files are written by
 * WriteMacro before Apply or OK commit.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace PritaTix.WindowControl.VENTUS {
    // Same profile layout as BLACK V2, so BLACK V2's level window serves here too.
    using LevelSetting = PritaTix.WindowControl.FBLACKV2.LevelSetting;

 public partial class ButtonAssBackGround : System.Windows.Window
    {
        //移動視窗
        System.Windows.Point WindowMouseXY = new System.Windows.Point(0, 0);
        /// <summary>
        /// White brush passed to every LabelSet.BackGround call in this window, so each hover, link
        /// and launch image swap uses the same brush object instead of making a new one each time.
        /// </summary>
        System.Windows.Media.SolidColorBrush Color1 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        /// <summary>
        /// Hands every child of the MainG root panel to the shared PathUIString helper; the
        /// constructor calls this right after InitializeComponent, which is the earliest point at
        /// which those children exist.
        /// </summary>
        private void PathUIString()
        {
            MainPage.Functions.PathUIString(MainG.Children);
        }

        //Macro
        string MacroFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\PelbeRex\" + "GAMING MOUSE\\VENTUS\\" + "Macro\\";
        /// <summary>
        /// Holds the last key capture returned by RecordMacro in WndProc; only its Button name and
        /// Action are read, and it is replaced on every keyboard raw-input event while the keyboard
        /// radio button is checked.
        /// </summary>
        MainPage.Macro.Macrox KeyData = new MainPage.Macro.Macrox();

        /// <summary>
        /// Filled by initData as a private copy of the caller's array, so edits never touch the
        /// caller's bytes; this window only changes byte 14 + ButtonNum and bytes 25 to 28 + 4 ×
        /// ButtonNum, for example bytes 17 and 37 to 40 for button 3.
        /// </summary>
        byte[] BProfileData;//將設定應用到XAML
        /// <summary>
        /// Apply sends every byte where BProfileData differs from this array and then copies the
        /// new value over, so a second Apply with no edits sends nothing; Cancel also compares
        /// against it, which lets it roll back bytes that Apply already sent to the device.
        /// </summary>
        byte[] BProfileRawData;//ApplyButton更新前一次修改的紀錄
        /// <summary>
        /// Index of the button being edited, 0 to 8 judging by WriteMacro's cases; it picks both
        /// the type byte offset and the four-byte parameter block, so it must be set before
        /// initData runs.
        /// </summary>
        int ButtonNum;
        /// <summary>
        /// Text passed by the caller; in the macro case of switchProfile it is matched against
        /// macro list entries and, when found, wins over the name the device reports.
        /// </summary>
        string functionText = "";
        /// <summary>
        /// Launch target path at index 0 and display name at index 1; it starts as two empty
        /// strings and switchProfile replaces it, so Cancel can always write both registry values
        /// back.
        /// </summary>
        string[] LaunchApp = new string[] { "", "" };
        /// <summary>
        /// Child dialogs opened from this window; they are kept so Window_Closing can close them
        /// and Window_Activated can bring them forward, and either may still be null.
        /// </summary>
        System.Windows.Window LevelSet, MacroWindow;
        int filecount = 1;

        //建構方程式
        public ButtonAssBackGround(byte[] Data, int Num, string Text)
        {
            // InitializeComponent has to run first, because PathUIString, the visibility changes
            // and initData all reach named XAML elements that only exist after it.
            InitializeComponent();
            PathUIString();
            // ButtonNum is stored before initData, because switchProfile inside it indexes the
            // profile bytes by ButtonNum; with the default 0 it would decode button 0 instead.
            ButtonNum = Num;
            functionText = Text;
            // Buttons 7 and 8 get a reduced set of options; initData hides FS6, M3 and M4 again
            // together with FS8 each time it reruns, while S1 is hidden only here.
            if (ButtonNum == 7 | ButtonNum == 8)
            {
                S1.Visibility = System.Windows.Visibility.Hidden;
                FS6.Visibility = System.Windows.Visibility.Hidden;
                M3.Visibility = System.Windows.Visibility.Hidden;
                M4.Visibility = System.Windows.Visibility.Hidden;
            }
           
            // Copies the caller's bytes into both working arrays and decodes them into the
            // controls; this is the last step, so every control it touches already exists and has
            // its translated text.
            initData(Data);
        }

        /// <summary>
        /// Macro file image of 292 bytes: byte 0 is the repeat mode and byte 1 the repeat count set
        /// by MRepeat_SelectionChanged, bytes 0 to 3 form the per-button header, bytes 5 to 0x27
        /// the 35-byte name and bytes 0x28 to 0x123 the 252-byte body that WriteMacro sends.
        /// MAssign_SelectionChanged replaces the whole array with a file's bytes.
        /// </summary>
        byte[] MacroData = new byte[292];
        /// <summary>
        /// Loads profile P (0 to 4) into the shared EEPROMAddress.ProfileData and ProfileName
        /// arrays. The first time a profile is asked for, its bytes are read one at a time from the
        /// device and kept in that profile's own cache arrays; later calls only copy the cache into
        /// the shared arrays, with no device traffic.
        /// </summary>
        private void LoadProfileData(byte P)
        {
            // Placeholder only; every GetFeature call below replaces the array, and the byte that
            // matters is always at index 2 of the reply.
            byte[] RawData = new byte[9];
            // Values of P outside 0 to 4 match no case, so the shared arrays are left exactly as
            // they were.
            switch (P)
            {
                case 0://Profile 1
                    // A null cache means this profile has not been read from the device since
                    // startup; after the loop below it is non-null, so the next call takes the
                    // copy branch.
                    if (EEPROM.EEPROMAddress.Profile1Data == null)
                    {
                        // Profile 1's header block starts at 0x3B00; its first byte is a single
                        // value stored as P1L and PL, and the name follows at the next 46
                        // addresses.
                        int address = 0x3B00;
                        // Read request: byte 2 holds the low address byte and byte 4 the high one,
                        // with 0x00 between them. For 0x3B00 the report is {0x00, 0xDF, 0x00,
                        // 0x00, 0x3B}; the reply to the GetFeature call after it carries the
                        // stored byte.
                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, Convert.ToByte(address % 0x100), 0x00, Convert.ToByte(address / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                        // The stored byte is taken from index 2 of the reply in every read in this
                        // method.
                        RawData = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 0x09);
                        // The value goes both to the profile's own field and to PL, the copy
                        // shared with whatever is currently shown.
                        EEPROM.EEPROMAddress.P1L = RawData[0x02];
                        EEPROM.EEPROMAddress.PL = RawData[0x02];

                        // Reads 46 name bytes from 0x3B01 to 0x3B2E; i starts at 1 to skip the
                        // header byte, so i − 1 maps them to name indexes 0 to 45.
                        for (int i = 1; i < 0x2F; i++)
                        {
                            // Each byte needs its own SetFeature/GetFeature pair, so the address
                            // is rebuilt from address + i every time; at i = 0x2E it is 0x3B2E,
                            // low 0x2E and high 0x3B.
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, Convert.ToByte((address + i) % 0x100), 0x00, Convert.ToByte((address + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                            RawData = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 0x09);
                            EEPROM.EEPROMAddress.ProfileName[i - 1] = RawData[0x02];
                            EEPROM.EEPROMAddress.Profile1Name[i - 1] = RawData[0x02];
                        }

                        // Profile 1's 70 setting bytes start at 0x0100, away from the header block
                        // at 0x3B00.
                        address = 0x0100;
                        // The cache is created before the loop with the shared array's length, so
                        // the loop can fill both arrays side by side.
                        EEPROM.EEPROMAddress.Profile1Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        // Reads 0x46 = 70 bytes, 0x0100 to 0x0145, into the same index in the
                        // shared array and the cache; for i = 0x45 the request is {0x00, 0xDF,
                        // 0x45, 0x00, 0x01}.
                        for (int i = 0; i < 0x46; i++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, Convert.ToByte((address + i) % 0x100), 0x00, Convert.ToByte((address + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                            RawData = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 0x09);
                            EEPROM.EEPROMAddress.ProfileData[i] = RawData[0x02];
                            EEPROM.EEPROMAddress.Profile1Data[i] = RawData[0x02];
                        }
                    }
                    else
                    {
                        // Cache hit: copies the stored profile and name into the shared arrays,
                        // bounded by the cache lengths, so any tail of the shared arrays beyond
                        // them keeps its old bytes.
                        for (int i = 0; EEPROM.EEPROMAddress.Profile1Data.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i] = EEPROM.EEPROMAddress.Profile1Data[i];
                        }
                        // The name is restored too, so ProfileName always matches the profile
                        // whose data was just copied.
                        for (int i = 0; EEPROM.EEPROMAddress.Profile1Name.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[i] = EEPROM.EEPROMAddress.Profile1Name[i];
                        }
                    }
                    break;
                // Profile 2 follows the same steps as profile 1 with its own cache arrays and P2L.
                case 1://Profile 2
                    if (EEPROM.EEPROMAddress.Profile2Data == null)
                    {
                        // Header blocks are 0x40 apart, so profile 2's starts at 0x3B40 and its
                        // name runs from 0x3B41 to 0x3B6E.
                        int address = 0x3B40;
                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, Convert.ToByte(address % 0x100), 0x00, Convert.ToByte(address / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                        RawData = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 0x09);
                        EEPROM.EEPROMAddress.P2L = RawData[0x02];
                        EEPROM.EEPROMAddress.PL = RawData[0x02];

                        for (int i = 1; i < 0x2F; i++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, Convert.ToByte((address + i) % 0x100), 0x00, Convert.ToByte((address + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                            RawData = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 0x09);
                            EEPROM.EEPROMAddress.ProfileName[i - 1] = RawData[0x02];
                            EEPROM.EEPROMAddress.Profile2Name[i - 1] = RawData[0x02];
                        }

                        // Setting blocks are 0x50 apart, so profile 2's 70 bytes are 0x0150 to
                        // 0x0195.
                        address = 0x0150;
                        // Same allocation rule as profile 1: sized from the shared array before
                        // the read loop fills it.
                        EEPROM.EEPROMAddress.Profile2Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int i = 0; i < 0x46; i++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, Convert.ToByte((address + i) % 0x100), 0x00, Convert.ToByte((address + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                            RawData = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 0x09);
                            EEPROM.EEPROMAddress.ProfileData[i] = RawData[0x02];
                            EEPROM.EEPROMAddress.Profile2Data[i] = RawData[0x02];
                        }
                    }
                    else
                    {
                        // Cache hit for profile 2: shared data and name are overwritten from
                        // profile 2's cached arrays.
                        for (int i = 0; EEPROM.EEPROMAddress.Profile2Data.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i] = EEPROM.EEPROMAddress.Profile2Data[i];
                        }
                        for (int i = 0; EEPROM.EEPROMAddress.Profile2Name.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[i] = EEPROM.EEPROMAddress.Profile2Name[i];
                        }
                    }
                    break;
                // Profile 3 follows the same pattern again, with its own cache arrays and P3L.
                case 2://Profile 3
                    if (EEPROM.EEPROMAddress.Profile3Data == null)
                    {
                        // Profile 3's header starts at 0x3B80 (0x3B00 + 2 × 0x40), name bytes
                        // 0x3B81 to 0x3BAE.
                        int address = 0x3B80;
                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, Convert.ToByte(address % 0x100), 0x00, Convert.ToByte(address / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                        RawData = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 0x09);
                        EEPROM.EEPROMAddress.P3L = RawData[0x02];
                        EEPROM.EEPROMAddress.PL = RawData[0x02];

                        for (int i = 1; i < 0x2F; i++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, Convert.ToByte((address + i) % 0x100), 0x00, Convert.ToByte((address + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                            RawData = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 0x09);
                            EEPROM.EEPROMAddress.ProfileName[i - 1] = RawData[0x02];
                            EEPROM.EEPROMAddress.Profile3Name[i - 1] = RawData[0x02];
                        }

                        // Profile 3's setting bytes start at 0x01A0 (0x0100 + 2 × 0x50) and end at
                        // 0x01E5.
                        address = 0x01A0;
                        EEPROM.EEPROMAddress.Profile3Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int i = 0; i < 0x46; i++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, Convert.ToByte((address + i) % 0x100), 0x00, Convert.ToByte((address + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                            RawData = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 0x09);
                            EEPROM.EEPROMAddress.ProfileData[i] = RawData[0x02];
                            EEPROM.EEPROMAddress.Profile3Data[i] = RawData[0x02];
                        }
                    }
                    else
                    {
                        // Cache hit for profile 3: shared data and name are copied from profile
                        // 3's cache.
                        for (int i = 0; EEPROM.EEPROMAddress.Profile3Data.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i] = EEPROM.EEPROMAddress.Profile3Data[i];
                        }
                        for (int i = 0; EEPROM.EEPROMAddress.Profile3Name.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[i] = EEPROM.EEPROMAddress.Profile3Name[i];
                        }
                    }
                    break;
                // Profile 4 follows the same pattern, with its own cache arrays and P4L.
                case 3://Profile 4
                    if (EEPROM.EEPROMAddress.Profile4Data == null)
                    {
                        // Profile 4's header is at 0x3BC0, name bytes 0x3BC1 to 0x3BEE.
                        int address = 0x3BC0;
                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, Convert.ToByte(address % 0x100), 0x00, Convert.ToByte(address / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                        RawData = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 0x09);
                        EEPROM.EEPROMAddress.P4L = RawData[0x02];
                        EEPROM.EEPROMAddress.PL = RawData[0x02];

                        for (int i = 1; i < 0x2F; i++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, Convert.ToByte((address + i) % 0x100), 0x00, Convert.ToByte((address + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                            RawData = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 0x09);
                            EEPROM.EEPROMAddress.ProfileName[i - 1] = RawData[0x02];
                            EEPROM.EEPROMAddress.Profile4Name[i - 1] = RawData[0x02];
                        }

                        // Profile 4's setting bytes run from 0x0200 to 0x0245.
                        address = 0x0200;
                        EEPROM.EEPROMAddress.Profile4Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int i = 0; i < 0x46; i++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, Convert.ToByte((address + i) % 0x100), 0x00, Convert.ToByte((address + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                            RawData = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 0x09);
                            EEPROM.EEPROMAddress.ProfileData[i] = RawData[0x02];
                            EEPROM.EEPROMAddress.Profile4Data[i] = RawData[0x02];
                        }
                    }
                    else
                    {
                        // Cache hit for profile 4: shared data and name are copied from profile
                        // 4's cache.
                        for (int i = 0; EEPROM.EEPROMAddress.Profile4Data.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i] = EEPROM.EEPROMAddress.Profile4Data[i];
                        }
                        for (int i = 0; EEPROM.EEPROMAddress.Profile4Name.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[i] = EEPROM.EEPROMAddress.Profile4Name[i];
                        }
                    }
                    break;
                // Profile 5 is the last case, with its own cache arrays and P5L.
                case 4://Profile 5
                    if (EEPROM.EEPROMAddress.Profile5Data == null)
                    {
                        // Profile 5's header is at 0x3C00, where the high address byte becomes
                        // 0x3C; name bytes run from 0x3C01 to 0x3C2E.
                        int address = 0x3C00;
                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, Convert.ToByte(address % 0x100), 0x00, Convert.ToByte(address / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                        RawData = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 0x09);
                        EEPROM.EEPROMAddress.P5L = RawData[0x02];
                        EEPROM.EEPROMAddress.PL = RawData[0x02];

                        for (int i = 1; i < 0x2F; i++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, Convert.ToByte((address + i) % 0x100), 0x00, Convert.ToByte((address + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                            RawData = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 0x09);
                            EEPROM.EEPROMAddress.ProfileName[i - 1] = RawData[0x02];
                            EEPROM.EEPROMAddress.Profile5Name[i - 1] = RawData[0x02];
                        }

                        // Profile 5's setting bytes run from 0x0250 to 0x0295; the last request is
                        // {0x00, 0xDF, 0x95, 0x00, 0x02}.
                        address = 0x0250;
                        EEPROM.EEPROMAddress.Profile5Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int i = 0; i < 0x46; i++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, Convert.ToByte((address + i) % 0x100), 0x00, Convert.ToByte((address + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                            RawData = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 0x09);
                            EEPROM.EEPROMAddress.ProfileData[i] = RawData[0x02];
                            EEPROM.EEPROMAddress.Profile5Data[i] = RawData[0x02];
                        }
                    }
                    else
                    {
                        // Cache hit for profile 5: shared data and name are copied from profile
                        // 5's cache.
                        for (int i = 0; EEPROM.EEPROMAddress.Profile5Data.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i] = EEPROM.EEPROMAddress.Profile5Data[i];
                        }
                        for (int i = 0; EEPROM.EEPROMAddress.Profile5Name.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[i] = EEPROM.EEPROMAddress.Profile5Name[i];
                        }
                    }
                    break;
            }
        }

        //List Macro
        private void ListMacro()
        {
            // Rebuilds the macro list from disk each time, so files added or removed since the
            // last call show up; the old items are dropped first so entries never appear twice.
            MAssign.Items.Clear();
            // Searches every subfolder for .mac files; the folder must already exist, because
            // Directory.GetFiles throws DirectoryNotFoundException when it does not.
            string[] files = System.IO.Directory.GetFiles(MacroFolder, "*.mac", System.IO.SearchOption.AllDirectories);
            // An empty folder leaves MAssign with no items, so nothing can be selected and
            // WriteMacro will refuse a macro assignment.
            for (int i = 0; files.Length > i; i++)
            {
                // Each file gets its own fresh item with the same fixed size and style, so every
                // row of the list looks the same.
                System.Windows.Controls.ComboBoxItem ComboBoxItem1 = new System.Windows.Controls.ComboBoxItem(); ;
                ComboBoxItem1.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                ComboBoxItem1.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                // Fixed 210 by 25 size keeps every row the same height and stops long names from
                // widening the list.
                ComboBoxItem1.Width = 210;
                ComboBoxItem1.Height = 25;
                ComboBoxItem1.MaxWidth = 210;
                ComboBoxItem1.MinHeight = 25;
                ComboBoxItem1.MaxWidth = 210;
                ComboBoxItem1.MinHeight = 25;
                // TryFindResource returns null when no "TtComboBoxItemII" style is found in scope,
                // which leaves the item with the default style instead of throwing.
                ComboBoxItem1.Style = (System.Windows.Style)TryFindResource("TtComboBoxItemII");
                ComboBoxItem1.FontSize = 14;
                // The shown text is the path relative to MacroFolder without ".mac", cut to 28
                // characters by SmallerString; doubled backslashes are collapsed first so the
                // folder prefix matches. For example "<MacroFolder>Sub\Rapid.mac" becomes
                // "Sub\Rapid".
                ComboBoxItem1.Content = MainPage.Functions.SmallerString(files[i].Replace("\\\\", "\\").Replace(MacroFolder, "").Replace(".mac", ""), 28);
                // The tooltip keeps the full relative name; MAssign_SelectionChanged rebuilds the
                // file path from it, so it must stay MacroFolder-relative and without the ".mac"
                // extension.
                ComboBoxItem1.ToolTip = files[i].Replace("\\\\", "\\").Replace(MacroFolder, "").Replace(".mac", "");
                MAssign.Items.Add(ComboBoxItem1);
                // Dropping the local reference does not remove the item; the combo box still holds
                // it.
                ComboBoxItem1 = null;
            }
        }

        //顯示FUNCTION設定
        private void switchProfile()
        {
            //重置Function
            Function.SelectedIndex = -1;
            // Clearing every picker to -1, with Function just above, means the assignments below
            // are real changes, so any SelectionChanged handlers on these boxes fire even when the
            // decoded index equals the previous one.
            SenFunction.SelectedIndex = -1;
            SingleKeyFunction.SelectedIndex = -1;
            // The key label and captured-key text start empty, so a button that is not a keyboard
            // key shows no stale key name.
            CL1.Content = "";
            AL1.Text = "";
            // The type byte for this button is at 14 + ButtonNum, for example byte 19 for button
            // 5; each case below reads the parameter bytes at 25 + 4 × ButtonNum onward.
            switch (BProfileData[14 + ButtonNum])
            {
                // Type 0 carries a wheel action in the first parameter byte: 0 is what the "Scroll
                // Up" branch of SingleKeyFunction_SelectionChanged writes and 1 what "Scroll Down"
                // writes.
                case 0://Null
                    switch (BProfileData[25 + 4 * ButtonNum])
                    {
                        case 0://Scroll Up
                            // Any other first parameter leaves SingleKeyFunction unselected, and
                            // MRB_Checked then keeps Apply and OK off.
                            SingleKeyFunction.SelectedIndex = 6;
                            break;
                        case 1://Scroll Down
                            SingleKeyFunction.SelectedIndex = 7;
                            break;
                    }
                    // Wheel actions are listed in the mouse picker, so the mouse radio button is
                    // checked and Function switches to the single-key page.
                    MRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    // Only the single-key panel is shown; the sensitivity, launch and macro panels
                    // are hidden so one page is visible at a time.
                    SingleKey.Visibility = System.Windows.Visibility.Visible;
                    SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;
                // Type 1 holds a button mask in the first parameter byte; 1, 2, 4, 8 and 16 are
                // exactly what the Click, Right Button, Scroll Button, Backward and Forward
                // branches write.
                case 1://Mouse
                    switch (BProfileData[25 + 4 * ButtonNum])
                    {
                        // Mask 1 maps to index 0; note 8 goes to index 4 and 16 to 5, skipping
                        // index 3, which type 4 uses.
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
                        // Mask 3 is accepted but selects nothing, as does any mask not listed, so
                        // the picker stays empty.
                        case 3:
                            break;
                    }
                    // The mouse radio button and single-key page are chosen for every mask,
                    // including ones that selected no entry.
                    MRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    SingleKey.Visibility = System.Windows.Visibility.Visible;
                    SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case 2://Keyboard
                    // Type 2 is a keyboard key: the key picker is used, and the captured key's
                    // name is shown in CL1 when it is not one of the preset keys.
                    KRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    SingleKey.Visibility = System.Windows.Visibility.Visible;
                    SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    // Preset keys are matched by the second parameter byte first; 0x4F, 0x50,
                    // 0x51, 0x52 and 0x3E are the values the Right, Left, Down, Up Arrow and
                    // refresh branches write with no modifier.
                    if (BProfileData[26 + 4 * ButtonNum] == 0x4F)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 0;
                    }
                    else if (BProfileData[26 + 4 * ButtonNum] == 0x50)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 1;
                    }
                    else if (BProfileData[26 + 4 * ButtonNum] == 0x51)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 2;
                    }
                    else if (BProfileData[26 + 4 * ButtonNum] == 0x52)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 3;
                    }
                    else if (BProfileData[26 + 4 * ButtonNum] == 0x3E)
                    {
                        // 0x3E maps to index 5 although it is tested before 0x4A; index 4 is
                        // reached only through the 0x4A check below.
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 5;
                    }
                    else if (BProfileData[26 + 4 * ButtonNum] == 0x4A
                            && BProfileData[25 + 4 * ButtonNum] == 0x04)
                    {
                        // Combined presets must match both bytes: key 0x4A with modifier 0x04 is
                        // what "Web Browser Home" writes, so 0x4A with any other modifier falls
                        // through to the generic display.
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 4;
                    }
                    else if (BProfileData[26 + 4 * ButtonNum] == 0x06
                            && BProfileData[25 + 4 * ButtonNum] == 0x01)
                    {
                        // Key 0x06 with modifier 0x01 is what the "Copy" branch writes, giving
                        // index 6.
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 6;
                    }
                    else if (BProfileData[26 + 4 * ButtonNum] == 0x19
                            && BProfileData[25 + 4 * ButtonNum] == 0x01)
                    {
                        // Key 0x19 with modifier 0x01 is what the "Paste" branch writes, giving
                        // index 7.
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 7;
                    }
                    else if (BProfileData[26 + 4 * ButtonNum] == 0x2B
                            && BProfileData[25 + 4 * ButtonNum] == 0x04)
                    {
                        // Key 0x2B with modifier 0x04 is what the "Alt-Tab" branch writes, giving
                        // index 8.
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 8;
                    }
                    else if (BProfileData[26 + 4 * ButtonNum] == 0x07
                            && BProfileData[25 + 4 * ButtonNum] == 0x08)
                    {
                        // Key 0x07 with modifier 0x08 is what the "Show Desktop" branch writes,
                        // giving index 9.
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 9;
                    }
                    else
                    {
                        // A key that is not a preset is shown by name; the first parameter byte
                        // holds the modifier mask that WndProc writes for a lone modifier key, one
                        // bit per key.
                        switch (BProfileData[25 + 4 * ButtonNum])
                        {
                            // No modifier: the second parameter byte is the key code and its name
                            // comes from GetKeyData.
                            case 0x00:
                                {
                                    // Only the first entry of GetKeyData's array is used as the
                                    // label text.
                                    string[] MacroKey = MainPage.Macro.GetKeyData(BProfileData[26 + 4 * ButtonNum]);
                                    CL1.Content = MacroKey[0];
                                }
                                break;
                            // A single modifier bit is shown through GetKeyData(0x70 + bit
                            // position), so 0x01 uses 0x70 and, as traced below, 0x04 uses 0x72;
                            // any key code in the second byte is not displayed.
                            case 0x01:
                                {
                                    // 0x01 is the bit WndProc stores for "L-Ctrl".
                                    string[] MacroKey = MainPage.Macro.GetKeyData(0x70);
                                    CL1.Content = MacroKey[0];
                                }
                                break;
                            case 0x02:
                                {
                                    // 0x02 is the bit WndProc stores for "L-Shift".
                                    string[] MacroKey = MainPage.Macro.GetKeyData(0x71);
                                    CL1.Content = MacroKey[0];
                                }
                                break;
                            case 0x04:
                                {
                                    // For example L-Alt stores 0x04 and is shown as
                                    // GetKeyData(0x72).
                                    string[] MacroKey = MainPage.Macro.GetKeyData(0x72);
                                    CL1.Content = MacroKey[0];
                                }
                                break;
                            case 0x08:
                                {
                                    // 0x08 is the bit WndProc stores for "L-Win".
                                    string[] MacroKey = MainPage.Macro.GetKeyData(0x73);
                                    CL1.Content = MacroKey[0];
                                }
                                break;
                            case 0x10:
                                {
                                    // 0x10 is the bit WndProc stores for "R-Ctrl".
                                    string[] MacroKey = MainPage.Macro.GetKeyData(0x74);
                                    CL1.Content = MacroKey[0];
                                }
                                break;
                            case 0x20:
                                {
                                    // 0x20 is the bit WndProc stores for "R-Shift".
                                    string[] MacroKey = MainPage.Macro.GetKeyData(0x75);
                                    CL1.Content = MacroKey[0];
                                }
                                break;
                            case 0x40:
                                {
                                    // 0x40 is the bit WndProc stores for "R-Alt".
                                    string[] MacroKey = MainPage.Macro.GetKeyData(0x76);
                                    CL1.Content = MacroKey[0];
                                }
                                break;
                            case 0x80:
                                {
                                    // 0x80 is the bit WndProc stores for "R-Win".
                                    string[] MacroKey = MainPage.Macro.GetKeyData(0x77);
                                    CL1.Content = MacroKey[0];
                                }
                                break;
                            // More than one bit, such as 0x03, matches no case, so CL1 stays
                            // empty.
                            default:
                                break;
                        }
                    }
                    break;
                // Type 3 holds a two-byte code; the second parameter byte is tested first, then
                // the first, for example 0x02 then 0x23 for the "Web Browser" entry.
                case 3://Customize
                    switch (BProfileData[26 + 4 * ButtonNum])
                    {
                        // A second byte of 0 covers the one-byte codes written by the Volume,
                        // Play/ Pause and track branches of SingleKeyFunction_SelectionChanged.
                        case 0x00:
                            switch (BProfileData[25 + 4 * ButtonNum])
                            {
                                // 0xEA is what "Volume Down" writes and 0xE9 what "Volume Up"
                                // writes, giving indexes 9 and 8.
                                case 0xEA:
                                    SingleKeyFunction.SelectedIndex = 9;
                                    break;
                                case 0xE9:
                                    SingleKeyFunction.SelectedIndex = 8;
                                    break;
                                // 0xB5 and 0xB6 are what "Next Track" and "Prev Track" write; 0xCD
                                // is "Play/ Pause".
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
                            // Second byte 0x01 with first byte 0x83 is the pair "Media Player"
                            // writes; any other first byte selects nothing.
                            if (BProfileData[25 + 4 * ButtonNum] == 0x83)
                            {
                                SingleKeyFunction.SelectedIndex = 11;
                            }
                            break;
                        case 0x02:
                            // Second byte 0x02 with first byte 0x23 is the pair "Web Browser"
                            // writes.
                            if (BProfileData[25 + 4 * ButtonNum] == 0x23)
                            {
                                SingleKeyFunction.SelectedIndex = 10;
                            }
                            break;
                        // Unknown codes leave the picker empty but still open the mouse single-key
                        // page below.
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
                case 4://Launch    
                    // Type 4 is the value the "Double Click" branch of
                    // SingleKeyFunction_SelectionChanged writes, and it selects index 3 of the
                    // mouse picker without checking its parameter bytes.
                    MRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    SingleKeyFunction.SelectedIndex = 3;
                    SingleKey.Visibility = System.Windows.Visibility.Visible;
                    SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case 6://Macro
                    // Type 6 is a macro; Function index 1 is the macro page, and its panel is not
                    // made visible here.
                    Function.SelectedIndex = 1;
                    // The device read below can take a while, so a wait cursor is shown and
                    // cleared at the end of this case.
                    this.Cursor = System.Windows.Input.Cursors.Wait;
                    // Index 0 of the result is compared with list entry text and index 1 holds the
                    // repeat code as text.
                    string[] Marco = MainPage.Functions.V2GetMacro(MainPage.Define.NowProfile, ButtonNum);

                    // Searches the macro list for an entry whose shown text equals the stored
                    // name; it only finds one if ListMacro has already filled the list, and the
                    // shown text is the name cut to 28 characters.
                    for (int i = 0; MAssign.Items.Count > i; i++)
                    {
                        // Every item is a ComboBoxItem created by ListMacro, so the cast holds as
                        // long as only ListMacro fills MAssign.
                        if (((System.Windows.Controls.ComboBoxItem)MAssign.Items[i]).Content.ToString() == Marco[0])
                        {
                            MAssign.SelectedIndex = i;
                            break;
                        }
                    }
                    // A repeat code that does not parse as an integer throws, and the empty catch
                    // leaves MRepeat unchanged.
                    try
                    {
                        // The repeat codes are the reverse of MRepeat_SelectionChanged: 4 gives
                        // index 3, 5 gives 0, 7 gives 2 and 12 (0x0C) gives 1.
                        switch (Convert.ToInt32(Marco[1]))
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
                            // Any other code falls back to index 0, the same index as code 5.
                            default:
                                MRepeat.SelectedIndex = 0;
                                break;
                        }
                    }
                    catch (SystemException)
                    {
                    }

                    // A second search by the caller's functionText runs after the repeat mode is
                    // set and, when it finds an entry, overrides the first match.
                    for (int i = 0; MAssign.Items.Count > i; i++)
                    {
                        // Uses the same shown-text comparison as the first search, so functionText
                        // must match the shortened list text.
                        if (((System.Windows.Controls.ComboBoxItem)MAssign.Items[i]).Content.ToString() == functionText)
                        {
                            MAssign.SelectedIndex = i;
                            break;
                        }
                    }
                    // Clearing the cursor restores the default after the device read, on both the
                    // found and not-found paths.
                    this.Cursor = null;
                    break;
                // Types 9, 10, 11, 12, 16 and 21 are sensitivity functions shown on page 3; the
                // SenFunction index mirrors ComboBox_SelectionChanged case 3, so 9 gives 1.
                case 9:
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 1;
                    SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    SenGrid.Visibility = System.Windows.Visibility.Visible;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;
                // Type 10 is what "Level down" writes; it selects SenFunction index 2.
                case 10:
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 2;
                    SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    SenGrid.Visibility = System.Windows.Visibility.Visible;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;
                // Type 11 is what "Rotate [+]" writes; it selects SenFunction index 4.
                case 11:
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 4;
                    SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    SenGrid.Visibility = System.Windows.Visibility.Visible;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;
                // Type 12 is what "Rotate [-]" writes and also selects index 4, the same index as
                // type 11.
                case 12:
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 4;
                    SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    SenGrid.Visibility = System.Windows.Visibility.Visible;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;
                // Type 16 (0x10) is what "Temporary" writes; SenFunction index 0.
                case 16:
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 0;
                    SenGrid.Visibility = System.Windows.Visibility.Visible;
                    SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;
                // Types 13, 14 and 15 match what ComboBox_SelectionChanged cases 5, 6 and 4 write,
                // so each gets back its own Function index with no panel shown.
                case 13:
                    Function.SelectedIndex = 5;
                    break;
                case 14:
                    Function.SelectedIndex = 6;
                    break;
                case 15:
                    Function.SelectedIndex = 4;
                    break;
                // Type 21 (0x15) is what "On The Fly" writes; SenFunction index 3.
                case 21:
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 3;
                    SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    SenGrid.Visibility = System.Windows.Visibility.Visible;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    break;
                // Any other type, including the 0xFF that ComboBox_SelectionChanged case 7 writes,
                // lands on Function index 7.
                default:
                    Function.SelectedIndex = 7;
                    break;
            }
            // Reads this button's launch path and name for the current profile; Cancel writes
            // these values back to the registry, which undoes a launch target picked in
            // Level_Copy_MouseLeftButtonUp.
            LaunchApp = MainPage.Functions.VENTUSRunApp(MainPage.Define.NowProfile, ButtonNum, false);
        }

        /// <summary>
        /// Resets the window to the given profile bytes: both the working copy and the Apply
        /// baseline become fresh copies, then the controls are decoded again. Called from the
        /// constructor, from WndProc when a reload message arrives, and from
        /// Level_MouseLeftButtonUp.
        /// </summary>
        private void initData(byte[] Data)
        {
            // New arrays are made on every call, so the caller's array, which may be the shared
            // EEPROMAddress.ProfileData, is never edited through this window.
            BProfileData = new byte[Data.Length];
            BProfileRawData = new byte[Data.Length];
            // Both arrays start equal, so Apply right after this sends nothing until an edit
            // changes a byte.
            for (int i = 0; Data.Length > i; i++)
            {
                BProfileData[i] = Data[i];
                BProfileRawData[i] = Data[i];
            }
            // Repeats the reduced option set for buttons 7 and 8 on every reload.
            if (ButtonNum == 7 | ButtonNum == 8)
            {
                FS6.Visibility = System.Windows.Visibility.Hidden;
                FS8.Visibility = System.Windows.Visibility.Hidden;
                M3.Visibility = System.Windows.Visibility.Hidden;
                M4.Visibility = System.Windows.Visibility.Hidden;
            }
            // Decoding must come after the copy, because switchProfile reads BProfileData.
            switchProfile();
        }

        /// <summary>
        /// Window hook added in Window_Loaded. Message 0xFF is the Win32 WM_INPUT raw-input
        /// message; two wParam values sent with it are handled as reload and relay signals, and
        /// every other 0xFF message is read as raw input used for key capture.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // The signal values are checked before any raw-input parsing, so a signal is never
            // handed to GetRawData.
            if (Msg == 0xFF)
            {
                switch ((int)wParam)
                {
                    // 0x1A4 reloads this window from the shared profile bytes, dropping unsaved
                    // edits, then passes the same message on.
                    case 0x1A4:
                        // Passes the shared array itself; initData copies it, so later edits here
                        // do not change it.
                        initData(EEPROM.EEPROMAddress.ProfileData);
                        // Only the first owned window gets the message, for example an open
                        // LevelSetting dialog, so it can update too.
                        if (OwnedWindows.Count > 0)
                        {
                            // PostMessage queues the message and returns without waiting for the
                            // child window to handle it.
                            MainPage.NativeMethods.PostMessage(new System.Windows.Interop.WindowInteropHelper(OwnedWindows[0]).Handle, 
                                                                0xFF, 
                                                                wParam, 
                                                                lParam
                                                               );
                        }
                        // Returning here keeps the signal from reaching the raw-input code below.
                        return IntPtr.Zero;
                    // 0x2A4 is only relayed to the first owned window, with no reload here.
                    case 0x2A4:
                        if (OwnedWindows.Count > 0)
                        {
                            MainPage.NativeMethods.PostMessage(new System.Windows.Interop.WindowInteropHelper(OwnedWindows[0]).Handle, 
                                                                0xFF, 
                                                                wParam, 
                                                                lParam
                                                              );
                        }
                        return IntPtr.Zero;
                    default:
                        break;
                }
            }

            // Any other message 0xFF is treated as raw input and parsed from lParam.
            if (Msg == 0xFF)
            {
                // Index 0x02 of the first list is used as the device handle, and index 0x01 below
                // decides whether a key is recorded.
                ArrayList[] RawData = MainPage.Functions.GetRawData(lParam);

                // The first GetRawInputDeviceInfo call passes a null buffer, so it only returns
                // the needed size in pcbSize.
                uint pcbSize = 0;
                // 0x20000007 is RIDI_DEVICENAME, which asks for the device name string.
                MainPage.RawHIDInput.GetRawInputDeviceInfo(
                    (IntPtr)RawData[0][0x02],
                    0x20000007,
                    IntPtr.Zero,
                    ref pcbSize);

                string s = "";
                // Allocates exactly the size reported by the first call; the second call fills
                // this block.
                IntPtr pData = Marshal.AllocHGlobal((int)pcbSize);
                MainPage.RawHIDInput.GetRawInputDeviceInfo(
                    (IntPtr)RawData[0][0x02],
                    0x20000007,
                    pData,
                    ref pcbSize);

                // Converts the name to a managed string before the unmanaged block is released.
                s = Marshal.PtrToStringAnsi(pData);
                // Frees the unmanaged buffer on this path; the name string is already copied.
                Marshal.FreeHGlobal(pData);
                // Keys are only recorded when the entry at index 1 of the raw data is 1.
                if (Convert.ToInt32(RawData[0][0x01]) == 0x01)
                {
                    // Recording happens only while the keyboard radio button is checked, so typing
                    // while the mouse picker is active leaves the button unchanged.
                    if (KRB.IsChecked.Value)
                    {
                        // Capture state is reset before each recording, so RecordMacro starts from
                        // a clean state each time.
                        MainPage.Macro.initKeyDatax();
                        KeyData = MainPage.Macro.RecordMacro(hwnd, Msg, wParam, lParam);
                        // Only captures whose Action equals MainPage.Language.S75 are stored;
                        // others change nothing.
                        if (KeyData.Action == MainPage.Language.S75)
                        {
                            // The captured key's name is shown and later lets MRB_Checked enable
                            // Apply and OK.
                            AL1.Text = KeyData.Button;
                            // Lone modifier keys are stored as one bit in the first parameter byte
                            // with the key byte 0, which is how switchProfile shows them again.
                            if (KeyData.Button == "L-Ctrl")
                            {
                                // For example L-Ctrl on button 3 sets byte 17 to 0x02 (keyboard
                                // type), byte 37 to 0x01 and bytes 38 to 40 to 0.
                                BProfileData[14 + ButtonNum] = 0x02;
                                BProfileData[25 + 4 * ButtonNum] = 0x01;
                                BProfileData[26 + 4 * ButtonNum] = 0x00;
                                BProfileData[27 + 4 * ButtonNum] = 0x00;
                                BProfileData[28 + 4 * ButtonNum] = 0x00;
                            }
                            else if (KeyData.Button == "L-Shift")
                            {
                                // L-Shift uses modifier bit 0x02.
                                BProfileData[14 + ButtonNum] = 0x02;
                                BProfileData[25 + 4 * ButtonNum] = 0x02;
                                BProfileData[26 + 4 * ButtonNum] = 0x00;
                                BProfileData[27 + 4 * ButtonNum] = 0x00;
                                BProfileData[28 + 4 * ButtonNum] = 0x00;
                            }
                            else if (KeyData.Button == "L-Alt")
                            {
                                // L-Alt uses modifier bit 0x04.
                                BProfileData[14 + ButtonNum] = 0x02;
                                BProfileData[25 + 4 * ButtonNum] = 0x04;
                                BProfileData[26 + 4 * ButtonNum] = 0x00;
                                BProfileData[27 + 4 * ButtonNum] = 0x00;
                                BProfileData[28 + 4 * ButtonNum] = 0x00;
                            }
                            else if (KeyData.Button == "L-Win")
                            {
                                // L-Win uses modifier bit 0x08.
                                BProfileData[14 + ButtonNum] = 0x02;
                                BProfileData[25 + 4 * ButtonNum] = 0x08;
                                BProfileData[26 + 4 * ButtonNum] = 0x00;
                                BProfileData[27 + 4 * ButtonNum] = 0x00;
                                BProfileData[28 + 4 * ButtonNum] = 0x00;
                            }
                            else if (KeyData.Button == "R-Ctrl")
                            {
                                // R-Ctrl uses modifier bit 0x10.
                                BProfileData[14 + ButtonNum] = 0x02;
                                BProfileData[25 + 4 * ButtonNum] = 0x10;
                                BProfileData[26 + 4 * ButtonNum] = 0x00;
                                BProfileData[27 + 4 * ButtonNum] = 0x00;
                                BProfileData[28 + 4 * ButtonNum] = 0x00;
                            }
                            else if (KeyData.Button == "R-Shift")
                            {
                                // R-Shift uses modifier bit 0x20.
                                BProfileData[14 + ButtonNum] = 0x02;
                                BProfileData[25 + 4 * ButtonNum] = 0x20;
                                BProfileData[26 + 4 * ButtonNum] = 0x00;
                                BProfileData[27 + 4 * ButtonNum] = 0x00;
                                BProfileData[28 + 4 * ButtonNum] = 0x00;
                            }
                            else if (KeyData.Button == "R-Alt")
                            {
                                // R-Alt uses modifier bit 0x40.
                                BProfileData[14 + ButtonNum] = 0x02;
                                BProfileData[25 + 4 * ButtonNum] = 0x40;
                                BProfileData[26 + 4 * ButtonNum] = 0x00;
                                BProfileData[27 + 4 * ButtonNum] = 0x00;
                                BProfileData[28 + 4 * ButtonNum] = 0x00;
                            }
                            else if (KeyData.Button == "R-Win")
                            {
                                // R-Win uses modifier bit 0x80, the highest bit.
                                BProfileData[14 + ButtonNum] = 0x02;
                                BProfileData[25 + 4 * ButtonNum] = 0x80;
                                BProfileData[26 + 4 * ButtonNum] = 0x00;
                                BProfileData[27 + 4 * ButtonNum] = 0x00;
                                BProfileData[28 + 4 * ButtonNum] = 0x00;
                            }
                            else
                            {
                                // Any other key is stored with no modifier and its scan code in
                                // the second parameter byte.
                                BProfileData[14 + ButtonNum] = 0x02;
                                BProfileData[25 + 4 * ButtonNum] = 0x00;
                                // GetKeyScanCode turns the captured name and action into the one
                                // byte the device stores.
                                BProfileData[26 + 4 * ButtonNum] = MainPage.Macro.GetKeyScanCode(KeyData.Button, KeyData.Action);
                                BProfileData[27 + 4 * ButtonNum] = 0x00;
                                BProfileData[28 + 4 * ButtonNum] = 0x00;
                            }
                            // A successful capture marks the working copy as changed, so both
                            // commit buttons become usable.
                            ApplyB.IsEnabled = true;
                            OKB.IsEnabled = true;
                        }
                    }
                }
            }
            // Every message continues to normal handling except the two signal values handled
            // above.
            return IntPtr.Zero;
        }

        /// <summary>
        /// Closes child dialogs along with this window; each close is in its own try, so a failure
        /// on one still lets the other close.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Any SystemException from closing LevelSet is swallowed, so closing this window is
            // never stopped by a child.
            try
            {
                // LevelSet stays null until the level button opens it.
                if (!(LevelSet == null))
                {
                    LevelSet.Close();
                }
            }
            catch (System.SystemException)
            { }
            // The macro repeat dialog is handled the same way, in its own try.
            try
            {
                if (!(MacroWindow == null))
                {
                    MacroWindow.Close();
                }
            }
            catch (System.SystemException)
            { }
        }

        //視窗激活動作
        private void Window_Activated(object sender, EventArgs e)
        {
            // Brings open child dialogs forward whenever this window is activated, so they are not
            // left behind it; exceptions from either are ignored.
            try
            {
                if (!(LevelSet == null))
                {
                    LevelSet.Activate();
                }
            }
            catch (System.SystemException)
            { }
            // MacroWindow is handled in its own try, so an error from LevelSet does not skip it.
            try
            {
                if (!(MacroWindow == null))
                {
                    MacroWindow.Activate();
                }
            }
            catch (System.SystemException)
            { }
        }

        /// <summary>
        /// Runs once the window has a native handle, which neither the hook nor raw-input
        /// registration can do without.
        /// </summary>
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // HwndSource.FromHwnd gives the WPF source for this window's handle so WndProc can see
            // native messages.
            System.Windows.Interop.HwndSource source = System.Windows.Interop.HwndSource.FromHwnd(new System.Windows.Interop.WindowInteropHelper(this).Handle);
            // The hook must be in place before raw input is registered, otherwise early input
            // messages would be missed.
            source.AddHook(new System.Windows.Interop.HwndSourceHook(WndProc));

            // Registers this window for raw input through the shared helper, which is what makes
            // WM_INPUT messages reach WndProc.
            MainPage.Functions.RegRawInput2(new System.Windows.Interop.WindowInteropHelper(this).Handle);
            // Commit buttons start disabled, so OK and Apply do nothing until an edit enables
            // them.
            ApplyB.IsEnabled = false;
            OKB.IsEnabled = false;
        }

        //移動視窗
        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException when the left button is no longer down,
            // which the empty catch below absorbs.
            try
            {
                // Only a press in the top strip, X below 545 and Y below 33 from the last mouse
                // move, drags the window.
                if (WindowMouseXY.X < 545 & WindowMouseXY.Y < 33)
                {
                    // Dragging starts from the position recorded by Window_MouseMove rather than
                    // from this event's own arguments.
                    this.DragMove();
                }
            }
            catch (InvalidOperationException)
            {
            }
        }

        //讀取滑鼠位置
        private void Window_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Stores the pointer position relative to this window for the drag check above.
            WindowMouseXY = System.Windows.Input.Mouse.GetPosition(this);
        }

        //確認按鈕套用ON
        private void ApplyB_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Shows the highlighted button image while the pointer is over the label; the sender
            // must be a Label.
            MainPage.LabelSet.BackGround((System.Windows.Controls.Label)sender, new Uri(@"pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), Color1);
        }

        //確認按鈕套用OFF
        private void ApplyB_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Restores the normal image when the pointer leaves the label.
            MainPage.LabelSet.BackGround((System.Windows.Controls.Label)sender, new Uri(@"pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), Color1);
        }

        //確認按鈕套用
        private void ApplyB_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Marks the press handled so it stops bubbling up the element tree at this label.
            e.Handled = true;
        }

        //Cancel按鈕
        private void CancelB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            //切換清空狀態
            for (int i = 0; BProfileData.Length > i; i++)
            {
                // Puts back the shared profile copy wherever the working copy or the Apply
                // baseline differs from it. This undoes unsaved edits and also bytes that Apply
                // already sent to the device. Example: if Apply sent 0x05 to byte 37 and the
                // shared copy holds 0x01, byte 37 is sent again as 0x01.
                if (BProfileData[i] != EEPROM.EEPROMAddress.ProfileData[i] || BProfileRawData[i] != EEPROM.EEPROMAddress.ProfileData[i])
                {
                    // Working copy is realigned with the shared copy at this index.
                    BProfileData[i] = EEPROM.EEPROMAddress.ProfileData[i];
                    // Per-byte write: {0x00, 0xC4, 0x0F, 0x00, index, value}; the index is sent as
                    // one byte, so only offsets 0 to 255 can be addressed.
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)i, BProfileData[i] }, MainPage.Define.MouseDevice, 0x09);
                }
            }

            //資料存入註冊表
            Microsoft.Win32.RegistryKey R_local = Microsoft.Win32.Registry.CurrentUser;
            // Opens Software under the current user with write access; each level is created if
            // missing, then reopened from the root with write access.
            R_local = R_local.OpenSubKey("Software", true);
            // CreateSubKey opens the key when it already exists and creates it otherwise, so
            // rerunning this chain is harmless.
            R_local = R_local.CreateSubKey("PelbeRex");
            R_local = Microsoft.Win32.Registry.CurrentUser;
            R_local = R_local.OpenSubKey("Software", true);
            R_local = R_local.OpenSubKey("PelbeRex", true);
            // Second level under the vendor key, created the same way.
            R_local = R_local.CreateSubKey("GAMING MOUSE");
            R_local = Microsoft.Win32.Registry.CurrentUser;
            R_local = R_local.OpenSubKey("Software", true);
            R_local = R_local.OpenSubKey("PelbeRex", true);
            R_local = R_local.OpenSubKey("GAMING MOUSE", true);
            // Last level, created the same way; the values are written under this key.
            R_local = R_local.CreateSubKey("VENTUS");
            // Reopens the full path with write access before writing values.
            R_local = Microsoft.Win32.Registry.CurrentUser;
            R_local = R_local.OpenSubKey("Software", true);
            R_local = R_local.OpenSubKey("PelbeRex", true);
            R_local = R_local.OpenSubKey("GAMING MOUSE", true);
            R_local = R_local.OpenSubKey("VENTUS", true);
            // The value name is built from profile and button; profile 2 and button 4 give
            // "Profile2Button4App", holding the path from LaunchApp.
            R_local.SetValue("Profile" + MainPage.Define.NowProfile + "Button" + ButtonNum + "App", LaunchApp[0]);
            // The matching display name goes to "Profile2Button4AppName" in the same example.
            R_local.SetValue("Profile" + MainPage.Define.NowProfile + "Button" + ButtonNum + "AppName", LaunchApp[1]);

            //寫入資料
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x01, Convert.ToByte(string.Format("{0:X2}", BProfileData[0]).Substring(1, 1), 16) }, MainPage.Define.MouseDevice, 0x09);
            // After the last command, which sends the low hex digit of byte 0 (for 0x23, "23"
            // gives "3", so 3), the dialog closes reporting false to the caller.
            this.DialogResult = false;
        }

        /// <summary>
        /// Writes the selected macro to the device when the macro page is active, and returns
        /// false, before any device write, when no macro or repeat mode is chosen. For any other
        /// page it skips the macro writes. Every true return is preceded by the same command sent
        /// after the switch.
        /// </summary>
        private bool WriteMacro()
        {
            // Function index 1 is the macro page; every other page goes straight to the final
            // command.
            if (Function.SelectedIndex == 1)
            {
                // With no macro file chosen, MacroData holds no usable file bytes, so the write is
                // refused and OK and Apply stop there.
                if (MAssign.SelectedIndex == -1)
                {
                    return false;
                }

                // The repeat mode must be chosen after the file, because loading a file overwrites
                // bytes 0 and 1 that MRepeat_SelectionChanged sets.
                if (MRepeat.SelectedIndex == -1)
                {
                    return false;
                }

                // NowProfile 0 to 4 picks the device address ranges and the cached macro arrays;
                // any other value skips the macro writes yet still returns true.
                switch (MainPage.Define.NowProfile)
                {
                    // Profile 1: header slots from 0x0300, names from 0x0D00 and bodies from
                    // 0x0400, each button 4, 0x30 and 0x100 bytes further on.
                    case 0:
                        switch (ButtonNum)
                        {
                            // Button 0 of profile 1: header 0x0300 to 0x0303, name 0x0D00 to
                            // 0x0D22, body 0x0400 to 0x04FB.
                            case 0:
                                //Button00
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    // The cached copy is updated first, and every byte sent below
                                    // is read from that cache, not from MacroData.
                                    EEPROM.EEPROMAddress.Profile1Macro1[i] = MacroData[i];
                                }

                                // Write request: {0x00, 0xDE, low, value, high}, with the value
                                // between the two address bytes; here {0x00, 0xDE, 0x00, byte 3,
                                // 0x03}.
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0300 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro1[0x03], Convert.ToByte((0x0300 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                // The four header bytes go out in reverse, so byte 3 lands at the
                                // slot's first address and byte 0 at its last.
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0301 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro1[0x02], Convert.ToByte((0x0301 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0302 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro1[0x01], Convert.ToByte((0x0302 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0303 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro1[0x00], Convert.ToByte((0x0303 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                // 0x23 = 35 name bytes, file bytes 5 to 0x27, one report each;
                                // byte 4 is never sent.
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0D00 + i) % 0x100), EEPROM.EEPROMAddress.Profile1Macro1[0x05 + i], Convert.ToByte((0x0D00 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                // 0xFC = 252 body bytes, file bytes 0x28 to 0x123, which is the
                                // last index of a 292-byte file.
                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0400 + i) % 0x100), EEPROM.EEPROMAddress.Profile1Macro1[0x28 + i], Convert.ToByte((0x0400 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 1 of profile 1: header 0x0304 to 0x0307, name 0x0D30 to
                            // 0x0D52, body 0x0500 to 0x05FB.
                            case 1:
                                //Button01
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    // Same order as button 0: cache first, then header, name and
                                    // body from the cache.
                                    EEPROM.EEPROMAddress.Profile1Macro2[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0300 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro2[0x03], Convert.ToByte((0x0300 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0301 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro2[0x02], Convert.ToByte((0x0301 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0302 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro2[0x01], Convert.ToByte((0x0302 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0303 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro2[0x00], Convert.ToByte((0x0303 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    // Name slots are 0x30 apart, so 35 bytes fit with room to
                                    // spare before the next button's slot.
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0D30 + i) % 0x100), EEPROM.EEPROMAddress.Profile1Macro2[0x05 + i], Convert.ToByte((0x0D30 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0500 + i) % 0x100), EEPROM.EEPROMAddress.Profile1Macro2[0x28 + i], Convert.ToByte((0x0500 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 2 of profile 1: header 0x0308, name 0x0D60, body 0x0600.
                            case 2:
                                //Button02
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro3[i] = MacroData[i];
                                }

                                // Header address is 0x0300 + 2 × 4 = 0x0308; low byte 0x08, high
                                // byte 0x03.
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0300 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro3[0x03], Convert.ToByte((0x0300 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0301 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro3[0x02], Convert.ToByte((0x0301 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0302 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro3[0x01], Convert.ToByte((0x0302 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0303 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro3[0x00], Convert.ToByte((0x0303 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0D60 + i) % 0x100), EEPROM.EEPROMAddress.Profile1Macro3[0x05 + i], Convert.ToByte((0x0D60 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0600 + i) % 0x100), EEPROM.EEPROMAddress.Profile1Macro3[0x28 + i], Convert.ToByte((0x0600 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 3 of profile 1: header 0x030C, name 0x0D90, body 0x0700.
                            case 3:
                                //Button03
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro4[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0300 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro4[0x03], Convert.ToByte((0x0300 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0301 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro4[0x02], Convert.ToByte((0x0301 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0302 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro4[0x01], Convert.ToByte((0x0302 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0303 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro4[0x00], Convert.ToByte((0x0303 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    // Name addresses run 0x0D90 to 0x0DB2 for this button.
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0D90 + i) % 0x100), EEPROM.EEPROMAddress.Profile1Macro4[0x05 + i], Convert.ToByte((0x0D90 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0700 + i) % 0x100), EEPROM.EEPROMAddress.Profile1Macro4[0x28 + i], Convert.ToByte((0x0700 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 4 of profile 1: header 0x0310 to 0x0313, name 0x0DC0 to
                            // 0x0DE2, body 0x0800 to 0x08FB.
                            case 4:
                                //Button04
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro5[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0300 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro5[0x03], Convert.ToByte((0x0300 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0301 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro5[0x02], Convert.ToByte((0x0301 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0302 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro5[0x01], Convert.ToByte((0x0302 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0303 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro5[0x00], Convert.ToByte((0x0303 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0DC0 + i) % 0x100), EEPROM.EEPROMAddress.Profile1Macro5[0x05 + i], Convert.ToByte((0x0DC0 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0800 + i) % 0x100), EEPROM.EEPROMAddress.Profile1Macro5[0x28 + i], Convert.ToByte((0x0800 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 5 of profile 1: header 0x0314, name 0x0DF0, body 0x0900.
                            case 5:
                                //Button05
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro6[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0300 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro6[0x03], Convert.ToByte((0x0300 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0301 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro6[0x02], Convert.ToByte((0x0301 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0302 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro6[0x01], Convert.ToByte((0x0302 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0303 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro6[0x00], Convert.ToByte((0x0303 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    // Name addresses start at 0x0DF0 and end at 0x0E12, crossing a
                                    // high-byte boundary; the address arithmetic handles that
                                    // because each address is split afresh.
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0DF0 + i) % 0x100), EEPROM.EEPROMAddress.Profile1Macro6[0x05 + i], Convert.ToByte((0x0DF0 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0900 + i) % 0x100), EEPROM.EEPROMAddress.Profile1Macro6[0x28 + i], Convert.ToByte((0x0900 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 6 of profile 1: header 0x0318, name 0x0E20, body 0x0A00.
                            case 6:
                                //Button06
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro7[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0300 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro7[0x03], Convert.ToByte((0x0300 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0301 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro7[0x02], Convert.ToByte((0x0301 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0302 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro7[0x01], Convert.ToByte((0x0302 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0303 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro7[0x00], Convert.ToByte((0x0303 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0E20 + i) % 0x100), EEPROM.EEPROMAddress.Profile1Macro7[0x05 + i], Convert.ToByte((0x0E20 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0A00 + i) % 0x100), EEPROM.EEPROMAddress.Profile1Macro7[0x28 + i], Convert.ToByte((0x0A00 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 7 of profile 1: header 0x031C, name 0x0E50, body 0x0B00.
                            case 7:
                                //Button07
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro8[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0300 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro8[0x03], Convert.ToByte((0x0300 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0301 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro8[0x02], Convert.ToByte((0x0301 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0302 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro8[0x01], Convert.ToByte((0x0302 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0303 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro8[0x00], Convert.ToByte((0x0303 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0E50 + i) % 0x100), EEPROM.EEPROMAddress.Profile1Macro8[0x05 + i], Convert.ToByte((0x0E50 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0B00 + i) % 0x100), EEPROM.EEPROMAddress.Profile1Macro8[0x28 + i], Convert.ToByte((0x0B00 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 8 of profile 1, the last: header 0x0320 to 0x0323, name
                            // 0x0E80 to 0x0EA2, body 0x0C00 to 0x0CFB.
                            case 8:
                                //Button08
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro9[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0300 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro9[0x03], Convert.ToByte((0x0300 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0301 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro9[0x02], Convert.ToByte((0x0301 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0302 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro9[0x01], Convert.ToByte((0x0302 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0303 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile1Macro9[0x00], Convert.ToByte((0x0303 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0E80 + i) % 0x100), EEPROM.EEPROMAddress.Profile1Macro9[0x05 + i], Convert.ToByte((0x0E80 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0C00 + i) % 0x100), EEPROM.EEPROMAddress.Profile1Macro9[0x28 + i], Convert.ToByte((0x0C00 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                // ButtonNum values outside 0 to 8 match no case, so no macro bytes
                                // are written for them.
                                break;
                        }
                        break;
                    // Profile 2: every range is 0x0B00 above profile 1's, giving names from 0x1800
                    // and bodies from 0x0F00; header slots start 0x2C above, at 0x032C.
                    case 1:
                        switch (ButtonNum)
                        {
                            // Button 0 of profile 2: header 0x032C to 0x032F, name 0x1800 to
                            // 0x1822, body 0x0F00 to 0x0FFB.
                            case 0:
                                //Button00
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro1[i] = MacroData[i];
                                }

                                // For 0x032C the request is {0x00, 0xDE, 0x2C, byte 3, 0x03}.
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032C + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro1[0x03], Convert.ToByte((0x032C + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032D + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro1[0x02], Convert.ToByte((0x032D + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032E + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro1[0x01], Convert.ToByte((0x032E + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032F + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro1[0x00], Convert.ToByte((0x032F + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x1800 + i) % 0x100), EEPROM.EEPROMAddress.Profile2Macro1[0x05 + i], Convert.ToByte((0x1800 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0F00 + i) % 0x100), EEPROM.EEPROMAddress.Profile2Macro1[0x28 + i], Convert.ToByte((0x0F00 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 1 of profile 2: header 0x0330, name 0x1830, body 0x1000.
                            case 1:
                                //Button01
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro2[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032C + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro2[0x03], Convert.ToByte((0x032C + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032D + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro2[0x02], Convert.ToByte((0x032D + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032E + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro2[0x01], Convert.ToByte((0x032E + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032F + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro2[0x00], Convert.ToByte((0x032F + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x1830 + i) % 0x100), EEPROM.EEPROMAddress.Profile2Macro2[0x05 + i], Convert.ToByte((0x1830 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x1000 + i) % 0x100), EEPROM.EEPROMAddress.Profile2Macro2[0x28 + i], Convert.ToByte((0x1000 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 2 of profile 2: header 0x0334, name 0x1860, body 0x1100.
                            case 2:
                                //Button02
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro3[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032C + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro3[0x03], Convert.ToByte((0x032C + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032D + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro3[0x02], Convert.ToByte((0x032D + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032E + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro3[0x01], Convert.ToByte((0x032E + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032F + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro3[0x00], Convert.ToByte((0x032F + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x1860 + i) % 0x100), EEPROM.EEPROMAddress.Profile2Macro3[0x05 + i], Convert.ToByte((0x1860 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x1100 + i) % 0x100), EEPROM.EEPROMAddress.Profile2Macro3[0x28 + i], Convert.ToByte((0x1100 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 3 of profile 2: header 0x0338, name 0x1890, body 0x1200.
                            case 3:
                                //Button03
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro4[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032C + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro4[0x03], Convert.ToByte((0x032C + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032D + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro4[0x02], Convert.ToByte((0x032D + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032E + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro4[0x01], Convert.ToByte((0x032E + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032F + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro4[0x00], Convert.ToByte((0x032F + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x1890 + i) % 0x100), EEPROM.EEPROMAddress.Profile2Macro4[0x05 + i], Convert.ToByte((0x1890 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x1200 + i) % 0x100), EEPROM.EEPROMAddress.Profile2Macro4[0x28 + i], Convert.ToByte((0x1200 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 4 of profile 2: header 0x033C, name 0x18C0, body 0x1300.
                            case 4:
                                //Button04
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro5[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032C + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro5[0x03], Convert.ToByte((0x032C + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032D + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro5[0x02], Convert.ToByte((0x032D + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032E + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro5[0x01], Convert.ToByte((0x032E + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032F + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro5[0x00], Convert.ToByte((0x032F + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x18C0 + i) % 0x100), EEPROM.EEPROMAddress.Profile2Macro5[0x05 + i], Convert.ToByte((0x18C0 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x1300 + i) % 0x100), EEPROM.EEPROMAddress.Profile2Macro5[0x28 + i], Convert.ToByte((0x1300 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 5 of profile 2: header 0x0340, name 0x18F0, body 0x1400.
                            case 5:
                                //Button05
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro6[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032C + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro6[0x03], Convert.ToByte((0x032C + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032D + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro6[0x02], Convert.ToByte((0x032D + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032E + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro6[0x01], Convert.ToByte((0x032E + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032F + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro6[0x00], Convert.ToByte((0x032F + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x18F0 + i) % 0x100), EEPROM.EEPROMAddress.Profile2Macro6[0x05 + i], Convert.ToByte((0x18F0 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x1400 + i) % 0x100), EEPROM.EEPROMAddress.Profile2Macro6[0x28 + i], Convert.ToByte((0x1400 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 6 of profile 2: header 0x0344, name 0x1920, body 0x1500.
                            case 6:
                                //Button06
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro7[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032C + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro7[0x03], Convert.ToByte((0x032C + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032D + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro7[0x02], Convert.ToByte((0x032D + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032E + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro7[0x01], Convert.ToByte((0x032E + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032F + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro7[0x00], Convert.ToByte((0x032F + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x1920 + i) % 0x100), EEPROM.EEPROMAddress.Profile2Macro7[0x05 + i], Convert.ToByte((0x1920 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x1500 + i) % 0x100), EEPROM.EEPROMAddress.Profile2Macro7[0x28 + i], Convert.ToByte((0x1500 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 7 of profile 2: header 0x0348, name 0x1950, body 0x1600.
                            case 7:
                                //Button07
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro8[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032C + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro8[0x03], Convert.ToByte((0x032C + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032D + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro8[0x02], Convert.ToByte((0x032D + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032E + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro8[0x01], Convert.ToByte((0x032E + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032F + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro8[0x00], Convert.ToByte((0x032F + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x1950 + i) % 0x100), EEPROM.EEPROMAddress.Profile2Macro8[0x05 + i], Convert.ToByte((0x1950 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x1600 + i) % 0x100), EEPROM.EEPROMAddress.Profile2Macro8[0x28 + i], Convert.ToByte((0x1600 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 8 of profile 2: header 0x034C to 0x034F, name 0x1980 to
                            // 0x19A2, body 0x1700 to 0x17FB.
                            case 8:
                                //Button08
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro9[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032C + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro9[0x03], Convert.ToByte((0x032C + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032D + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro9[0x02], Convert.ToByte((0x032D + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032E + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro9[0x01], Convert.ToByte((0x032E + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x032F + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile2Macro9[0x00], Convert.ToByte((0x032F + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x1980 + i) % 0x100), EEPROM.EEPROMAddress.Profile2Macro9[0x05 + i], Convert.ToByte((0x1980 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x1700 + i) % 0x100), EEPROM.EEPROMAddress.Profile2Macro9[0x28 + i], Convert.ToByte((0x1700 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                        }
                        break;
                    // Profile 3: header slots from 0x0358, names from 0x2300 and bodies from
                    // 0x1A00.
                    case 2:
                        switch (ButtonNum)
                        {
                            // Button 0 of profile 3: header 0x0358, name 0x2300, body 0x1A00.
                            case 0:
                                //Button00
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro1[i] = MacroData[i];
                                }

                                // 0x358 and 0x0358 are the same number, so the low byte 0x58 and
                                // high byte 0x03 agree.
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0358 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro1[0x03], Convert.ToByte((0x358 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0359 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro1[0x02], Convert.ToByte((0x359 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x035A + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro1[0x01], Convert.ToByte((0x35A + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x035B + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro1[0x00], Convert.ToByte((0x35B + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2300 + i) % 0x100), EEPROM.EEPROMAddress.Profile3Macro1[0x05 + i], Convert.ToByte((0x2300 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x1A00 + i) % 0x100), EEPROM.EEPROMAddress.Profile3Macro1[0x28 + i], Convert.ToByte((0x1A00 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 1 of profile 3: header 0x035C, name 0x2330, body 0x1B00.
                            case 1:
                                //Button01
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro2[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0358 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro2[0x03], Convert.ToByte((0x358 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0359 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro2[0x02], Convert.ToByte((0x359 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x035A + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro2[0x01], Convert.ToByte((0x35A + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x035B + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro2[0x00], Convert.ToByte((0x35B + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2330 + i) % 0x100), EEPROM.EEPROMAddress.Profile3Macro2[0x05 + i], Convert.ToByte((0x2330 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x1B00 + i) % 0x100), EEPROM.EEPROMAddress.Profile3Macro2[0x28 + i], Convert.ToByte((0x1B00 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 2 of profile 3: header 0x0360, name 0x2360, body 0x1C00.
                            case 2:
                                //Button02
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro3[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0358 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro3[0x03], Convert.ToByte((0x358 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0359 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro3[0x02], Convert.ToByte((0x359 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x035A + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro3[0x01], Convert.ToByte((0x35A + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x035B + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro3[0x00], Convert.ToByte((0x35B + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2360 + i) % 0x100), EEPROM.EEPROMAddress.Profile3Macro3[0x05 + i], Convert.ToByte((0x2360 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x1C00 + i) % 0x100), EEPROM.EEPROMAddress.Profile3Macro3[0x28 + i], Convert.ToByte((0x1C00 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 3 of profile 3: header 0x0364, name 0x2390, body 0x1D00.
                            case 3:
                                //Button03
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro4[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0358 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro4[0x03], Convert.ToByte((0x358 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0359 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro4[0x02], Convert.ToByte((0x359 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x035A + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro4[0x01], Convert.ToByte((0x35A + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x035B + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro4[0x00], Convert.ToByte((0x35B + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2390 + i) % 0x100), EEPROM.EEPROMAddress.Profile3Macro4[0x05 + i], Convert.ToByte((0x2390 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x1D00 + i) % 0x100), EEPROM.EEPROMAddress.Profile3Macro4[0x28 + i], Convert.ToByte((0x1D00 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 4 of profile 3: header 0x0368, name 0x23C0, body 0x1E00.
                            case 4:
                                //Button04
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro5[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0358 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro5[0x03], Convert.ToByte((0x358 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0359 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro5[0x02], Convert.ToByte((0x359 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x035A + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro5[0x01], Convert.ToByte((0x35A + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x035B + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro5[0x00], Convert.ToByte((0x35B + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x23C0 + i) % 0x100), EEPROM.EEPROMAddress.Profile3Macro5[0x05 + i], Convert.ToByte((0x23C0 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x1E00 + i) % 0x100), EEPROM.EEPROMAddress.Profile3Macro5[0x28 + i], Convert.ToByte((0x1E00 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 5 of profile 3: header 0x036C, name 0x23F0, body 0x1F00.
                            case 5:
                                //Button05
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro6[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0358 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro6[0x03], Convert.ToByte((0x358 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0359 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro6[0x02], Convert.ToByte((0x359 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x035A + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro6[0x01], Convert.ToByte((0x35A + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x035B + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro6[0x00], Convert.ToByte((0x35B + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x23F0 + i) % 0x100), EEPROM.EEPROMAddress.Profile3Macro6[0x05 + i], Convert.ToByte((0x23F0 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x1F00 + i) % 0x100), EEPROM.EEPROMAddress.Profile3Macro6[0x28 + i], Convert.ToByte((0x1F00 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 6 of profile 3: header 0x0370, name 0x2420, body 0x2000.
                            case 6:
                                //Button06
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro7[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0358 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro7[0x03], Convert.ToByte((0x358 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0359 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro7[0x02], Convert.ToByte((0x359 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x035A + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro7[0x01], Convert.ToByte((0x35A + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x035B + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro7[0x00], Convert.ToByte((0x35B + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2420 + i) % 0x100), EEPROM.EEPROMAddress.Profile3Macro7[0x05 + i], Convert.ToByte((0x2420 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2000 + i) % 0x100), EEPROM.EEPROMAddress.Profile3Macro7[0x28 + i], Convert.ToByte((0x2000 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 7 of profile 3: header 0x0374, name 0x2450, body 0x2100.
                            case 7:
                                //Button07
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro8[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0358 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro8[0x03], Convert.ToByte((0x358 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0359 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro8[0x02], Convert.ToByte((0x359 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x035A + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro8[0x01], Convert.ToByte((0x35A + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x035B + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro8[0x00], Convert.ToByte((0x35B + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2450 + i) % 0x100), EEPROM.EEPROMAddress.Profile3Macro8[0x05 + i], Convert.ToByte((0x2450 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2100 + i) % 0x100), EEPROM.EEPROMAddress.Profile3Macro8[0x28 + i], Convert.ToByte((0x2100 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 8 of profile 3: header 0x0378, name 0x2480 to 0x24A2, body
                            // 0x2200 to 0x22FB.
                            case 8:
                                //Button08
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro9[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0358 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro9[0x03], Convert.ToByte((0x358 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0359 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro9[0x02], Convert.ToByte((0x359 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x035A + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro9[0x01], Convert.ToByte((0x35A + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x035B + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile3Macro9[0x00], Convert.ToByte((0x35B + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2480 + i) % 0x100), EEPROM.EEPROMAddress.Profile3Macro9[0x05 + i], Convert.ToByte((0x2480 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2200 + i) % 0x100), EEPROM.EEPROMAddress.Profile3Macro9[0x28 + i], Convert.ToByte((0x2200 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                        }
                        break;
                    // Profile 4: header slots from 0x0384, names from 0x2E00 and bodies from
                    // 0x2500.
                    case 3:
                        switch (ButtonNum)
                        {
                            // Button 0 of profile 4: header 0x0384, name 0x2E00, body 0x2500.
                            case 0:
                                //Button00
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro1[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0384 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro1[0x03], Convert.ToByte((0x384 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0385 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro1[0x02], Convert.ToByte((0x385 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0386 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro1[0x01], Convert.ToByte((0x386 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0387 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro1[0x00], Convert.ToByte((0x387 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2E00 + i) % 0x100), EEPROM.EEPROMAddress.Profile4Macro1[0x05 + i], Convert.ToByte((0x2E00 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2500 + i) % 0x100), EEPROM.EEPROMAddress.Profile4Macro1[0x28 + i], Convert.ToByte((0x2500 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 1 of profile 4: header 0x0388, name 0x2E30, body 0x2600.
                            case 1:
                                //Button01
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro2[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0384 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro2[0x03], Convert.ToByte((0x384 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0385 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro2[0x02], Convert.ToByte((0x385 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0386 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro2[0x01], Convert.ToByte((0x386 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0387 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro2[0x00], Convert.ToByte((0x387 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2E30 + i) % 0x100), EEPROM.EEPROMAddress.Profile4Macro2[0x05 + i], Convert.ToByte((0x2E30 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2600 + i) % 0x100), EEPROM.EEPROMAddress.Profile4Macro2[0x28 + i], Convert.ToByte((0x2600 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 2 of profile 4: header 0x038C, name 0x2E60, body 0x2700.
                            case 2:
                                //Button02
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro3[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0384 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro3[0x03], Convert.ToByte((0x384 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0385 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro3[0x02], Convert.ToByte((0x385 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0386 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro3[0x01], Convert.ToByte((0x386 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0387 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro3[0x00], Convert.ToByte((0x387 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2E60 + i) % 0x100), EEPROM.EEPROMAddress.Profile4Macro3[0x05 + i], Convert.ToByte((0x2E60 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2700 + i) % 0x100), EEPROM.EEPROMAddress.Profile4Macro3[0x28 + i], Convert.ToByte((0x2700 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 3 of profile 4: header 0x0390, name 0x2E90, body 0x2800.
                            case 3:
                                //Button03
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro4[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0384 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro4[0x03], Convert.ToByte((0x384 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0385 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro4[0x02], Convert.ToByte((0x385 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0386 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro4[0x01], Convert.ToByte((0x386 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0387 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro4[0x00], Convert.ToByte((0x387 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2E90 + i) % 0x100), EEPROM.EEPROMAddress.Profile4Macro4[0x05 + i], Convert.ToByte((0x2E90 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2800 + i) % 0x100), EEPROM.EEPROMAddress.Profile4Macro4[0x28 + i], Convert.ToByte((0x2800 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 4 of profile 4: header 0x0394, name 0x2EC0, body 0x2900.
                            case 4:
                                //Button04
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro5[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0384 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro5[0x03], Convert.ToByte((0x384 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0385 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro5[0x02], Convert.ToByte((0x385 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0386 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro5[0x01], Convert.ToByte((0x386 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0387 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro5[0x00], Convert.ToByte((0x387 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2EC0 + i) % 0x100), EEPROM.EEPROMAddress.Profile4Macro5[0x05 + i], Convert.ToByte((0x2EC0 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2900 + i) % 0x100), EEPROM.EEPROMAddress.Profile4Macro5[0x28 + i], Convert.ToByte((0x2900 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 5 of profile 4: header 0x0398, name 0x2EF0, body 0x2A00.
                            case 5:
                                //Button05
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro6[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0384 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro6[0x03], Convert.ToByte((0x384 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0385 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro6[0x02], Convert.ToByte((0x385 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0386 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro6[0x01], Convert.ToByte((0x386 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0387 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro6[0x00], Convert.ToByte((0x387 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2EF0 + i) % 0x100), EEPROM.EEPROMAddress.Profile4Macro6[0x05 + i], Convert.ToByte((0x2EF0 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2A00 + i) % 0x100), EEPROM.EEPROMAddress.Profile4Macro6[0x28 + i], Convert.ToByte((0x2A00 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 6 of profile 4: header 0x039C, name 0x2F20, body 0x2B00.
                            case 6:
                                //Button06
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro7[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0384 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro7[0x03], Convert.ToByte((0x384 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0385 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro7[0x02], Convert.ToByte((0x385 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0386 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro7[0x01], Convert.ToByte((0x386 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0387 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro7[0x00], Convert.ToByte((0x387 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2F20 + i) % 0x100), EEPROM.EEPROMAddress.Profile4Macro7[0x05 + i], Convert.ToByte((0x2F20 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2B00 + i) % 0x100), EEPROM.EEPROMAddress.Profile4Macro7[0x28 + i], Convert.ToByte((0x2B00 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 7 of profile 4: header 0x03A0, name 0x2F50, body 0x2C00.
                            case 7:
                                //Button07
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro8[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0384 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro8[0x03], Convert.ToByte((0x384 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0385 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro8[0x02], Convert.ToByte((0x385 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0386 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro8[0x01], Convert.ToByte((0x386 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0387 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro8[0x00], Convert.ToByte((0x387 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2F50 + i) % 0x100), EEPROM.EEPROMAddress.Profile4Macro8[0x05 + i], Convert.ToByte((0x2F50 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2C00 + i) % 0x100), EEPROM.EEPROMAddress.Profile4Macro8[0x28 + i], Convert.ToByte((0x2C00 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 8 of profile 4: header 0x03A4, name 0x2F80 to 0x2FA2, body
                            // 0x2D00 to 0x2DFB.
                            case 8:
                                //Button08
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro9[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0384 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro9[0x03], Convert.ToByte((0x384 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0385 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro9[0x02], Convert.ToByte((0x385 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0386 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro9[0x01], Convert.ToByte((0x386 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x0387 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile4Macro9[0x00], Convert.ToByte((0x387 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2F80 + i) % 0x100), EEPROM.EEPROMAddress.Profile4Macro9[0x05 + i], Convert.ToByte((0x2F80 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x2D00 + i) % 0x100), EEPROM.EEPROMAddress.Profile4Macro9[0x28 + i], Convert.ToByte((0x2D00 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                        }
                        break;
                    // Profile 5: header slots from 0x03B0, names from 0x3900 and bodies from
                    // 0x3000.
                    case 4:
                        switch (ButtonNum)
                        {
                            // Button 0 of profile 5: header 0x03B0, name 0x3900, body 0x3000.
                            case 0:
                                //Button00
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro1[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B0 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro1[0x03], Convert.ToByte((0x3B0 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B1 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro1[0x02], Convert.ToByte((0x3B1 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B2 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro1[0x01], Convert.ToByte((0x3B2 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B3 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro1[0x00], Convert.ToByte((0x3B3 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x3900 + i) % 0x100), EEPROM.EEPROMAddress.Profile5Macro1[0x05 + i], Convert.ToByte((0x3900 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x3000 + i) % 0x100), EEPROM.EEPROMAddress.Profile5Macro1[0x28 + i], Convert.ToByte((0x3000 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 1 of profile 5: header 0x03B4, name 0x3930, body 0x3100.
                            case 1:
                                //Button01
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro2[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B0 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro2[0x03], Convert.ToByte((0x3B0 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B1 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro2[0x02], Convert.ToByte((0x3B1 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B2 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro2[0x01], Convert.ToByte((0x3B2 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B3 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro2[0x00], Convert.ToByte((0x3B3 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x3930 + i) % 0x100), EEPROM.EEPROMAddress.Profile5Macro2[0x05 + i], Convert.ToByte((0x3930 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x3100 + i) % 0x100), EEPROM.EEPROMAddress.Profile5Macro2[0x28 + i], Convert.ToByte((0x3100 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 2 of profile 5: header 0x03B8, name 0x3960, body 0x3200.
                            case 2:
                                //Button02
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro3[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B0 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro3[0x03], Convert.ToByte((0x3B0 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B1 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro3[0x02], Convert.ToByte((0x3B1 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B2 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro3[0x01], Convert.ToByte((0x3B2 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B3 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro3[0x00], Convert.ToByte((0x3B3 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x3960 + i) % 0x100), EEPROM.EEPROMAddress.Profile5Macro3[0x05 + i], Convert.ToByte((0x3960 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x3200 + i) % 0x100), EEPROM.EEPROMAddress.Profile5Macro3[0x28 + i], Convert.ToByte((0x3200 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 3 of profile 5: header 0x03BC, name 0x3990, body 0x3300.
                            case 3:
                                //Button03
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro4[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B0 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro4[0x03], Convert.ToByte((0x3B0 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B1 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro4[0x02], Convert.ToByte((0x3B1 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B2 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro4[0x01], Convert.ToByte((0x3B2 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B3 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro4[0x00], Convert.ToByte((0x3B3 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x3990 + i) % 0x100), EEPROM.EEPROMAddress.Profile5Macro4[0x05 + i], Convert.ToByte((0x3990 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x3300 + i) % 0x100), EEPROM.EEPROMAddress.Profile5Macro4[0x28 + i], Convert.ToByte((0x3300 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 4 of profile 5: header 0x03C0, name 0x39C0, body 0x3400.
                            case 4:
                                //Button04
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro5[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B0 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro5[0x03], Convert.ToByte((0x3B0 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B1 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro5[0x02], Convert.ToByte((0x3B1 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B2 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro5[0x01], Convert.ToByte((0x3B2 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B3 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro5[0x00], Convert.ToByte((0x3B3 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x39C0 + i) % 0x100), EEPROM.EEPROMAddress.Profile5Macro5[0x05 + i], Convert.ToByte((0x39C0 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x3400 + i) % 0x100), EEPROM.EEPROMAddress.Profile5Macro5[0x28 + i], Convert.ToByte((0x3400 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 5 of profile 5: header 0x03C4, name 0x39F0, body 0x3500.
                            case 5:
                                //Button05
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro6[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B0 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro6[0x03], Convert.ToByte((0x3B0 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B1 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro6[0x02], Convert.ToByte((0x3B1 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B2 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro6[0x01], Convert.ToByte((0x3B2 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B3 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro6[0x00], Convert.ToByte((0x3B3 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x39F0 + i) % 0x100), EEPROM.EEPROMAddress.Profile5Macro6[0x05 + i], Convert.ToByte((0x39F0 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x3500 + i) % 0x100), EEPROM.EEPROMAddress.Profile5Macro6[0x28 + i], Convert.ToByte((0x3500 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 6 of profile 5: header 0x03C8, name 0x3A20, body 0x3600.
                            case 6:
                                //Button06
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro7[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B0 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro7[0x03], Convert.ToByte((0x3B0 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B1 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro7[0x02], Convert.ToByte((0x3B1 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B2 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro7[0x01], Convert.ToByte((0x3B2 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B3 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro7[0x00], Convert.ToByte((0x3B3 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x3A20 + i) % 0x100), EEPROM.EEPROMAddress.Profile5Macro7[0x05 + i], Convert.ToByte((0x3A20 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x3600 + i) % 0x100), EEPROM.EEPROMAddress.Profile5Macro7[0x28 + i], Convert.ToByte((0x3600 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 7 of profile 5: header 0x03CC, name 0x3A50, body 0x3700.
                            case 7:
                                //Button07
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro8[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B0 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro8[0x03], Convert.ToByte((0x3B0 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B1 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro8[0x02], Convert.ToByte((0x3B1 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B2 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro8[0x01], Convert.ToByte((0x3B2 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B3 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro8[0x00], Convert.ToByte((0x3B3 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x3A50 + i) % 0x100), EEPROM.EEPROMAddress.Profile5Macro8[0x05 + i], Convert.ToByte((0x3A50 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x3700 + i) % 0x100), EEPROM.EEPROMAddress.Profile5Macro8[0x28 + i], Convert.ToByte((0x3700 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                            // Button 8 of profile 5, the highest range: header 0x03D0 to 0x03D3,
                            // name 0x3A80 to 0x3AA2, body 0x3800 to 0x38FB; all stay below 0x3B00,
                            // where LoadProfileData reads profile headers.
                            case 8:
                                //Button08
                                for (int i = 0; MacroData.Length > i; i++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro9[i] = MacroData[i];
                                }

                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B0 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro9[0x03], Convert.ToByte((0x3B0 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B1 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro9[0x02], Convert.ToByte((0x3B1 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B2 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro9[0x01], Convert.ToByte((0x3B2 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x03B3 + ButtonNum * 0x04) % 0x100), EEPROM.EEPROMAddress.Profile5Macro9[0x00], Convert.ToByte((0x3B3 + ButtonNum * 0x04) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                for (int i = 0; 0x23 > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x3A80 + i) % 0x100), EEPROM.EEPROMAddress.Profile5Macro9[0x05 + i], Convert.ToByte((0x3A80 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }

                                for (int i = 0; 0xFC > i; i++)
                                {
                                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, Convert.ToByte((0x3800 + i) % 0x100), EEPROM.EEPROMAddress.Profile5Macro9[0x28 + i], Convert.ToByte((0x3800 + i) / 0x100) }, MainPage.Define.MouseDevice, 0x09);
                                }
                                break;
                        }
                        break;
                }
            }

            //寫入EEPROM
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x02, 0x00, 0x00 }, MainPage.Define.MouseDevice, 0x09);
            // Reached after the {0x00, 0xC4, 0x02, 0x00, 0x00} command above, which is sent
            // whether or not a macro was written.
            return true;
        }

        //OK按鈕
        private void OKB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // OverrideCursor shows the wait cursor over the whole app while the device writes run,
            // and it is reset on both exits below.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            // A refused macro write leaves the dialog open and sends no profile bytes, so the user
            // can finish choosing a macro or repeat mode.
            if (!WriteMacro())
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                return;
            }

            // Sends every byte that differs from the shared copy or from the Apply baseline, so
            // bytes already applied are still stored into the shared copy, which Apply itself
            // never updates.
            for (int i = 0; BProfileData.Length > i; i++)
            {
                if (BProfileData[i] != EEPROM.EEPROMAddress.ProfileData[i] || BProfileRawData[i] != BProfileData[i])
                {
                    // The shared copy takes the new value, so a later Cancel in another editor no
                    // longer rolls it back.
                    EEPROM.EEPROMAddress.ProfileData[i] = BProfileData[i];
                    // The per-profile cache used by LoadProfileData is updated too, so switching
                    // profiles later shows this edit without rereading the device.
                    switch (MainPage.Define.NowProfile)
                    {
                        case 0:
                            EEPROM.EEPROMAddress.Profile1Data[i] = BProfileData[i];
                            break;
                        case 1:
                            EEPROM.EEPROMAddress.Profile2Data[i] = BProfileData[i];
                            break;
                        case 2:
                            EEPROM.EEPROMAddress.Profile3Data[i] = BProfileData[i];
                            break;
                        case 3:
                            EEPROM.EEPROMAddress.Profile4Data[i] = BProfileData[i];
                            break;
                        case 4:
                            EEPROM.EEPROMAddress.Profile5Data[i] = BProfileData[i];
                            break;
                        // A NowProfile outside 0 to 4 updates only the shared copy and the device.
                        default:
                            break;
                    }
                    // Same per-byte write as Apply and Cancel use.
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)i, BProfileData[i] }, MainPage.Define.MouseDevice, 0x09);
                }
            }
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            // Setting DialogResult closes the dialog and reports true to the caller.
            this.DialogResult = true;
        }

        //套用按鈕
        private void ApplyB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Same wait cursor handling as OK, restored on both exits.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            // A refused macro write stops Apply before any profile byte is sent.
            if (!WriteMacro())
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                return;
            }

            // Only bytes changed since the last Apply or load are sent; the shared copy is left
            // alone, so Cancel can still roll them back.
            for (int i = 0; BProfileData.Length > i; i++)
            {
                if (BProfileData[i] != BProfileRawData[i])
                {
                    // The baseline moves forward so the next Apply sends only newer edits.
                    BProfileRawData[i] = BProfileData[i];
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)i, BProfileData[i] }, MainPage.Define.MouseDevice, 0x09);
                }
            }
            //寫入EEPROM
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x01, Convert.ToByte(string.Format("{0:X2}", BProfileData[0]).Substring(1, 1), 16) }, MainPage.Define.MouseDevice, 0x09);
            // The command above carries byte 0's low hex digit, built the same way as in Cancel,
            // before the cursor is restored.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            // Apply greys out until the next edit; OK stays enabled, since it still has to store
            // the applied bytes in the shared copy.
            ApplyB.IsEnabled = false;
        }

        //Link按鈕
        private void LinkB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The link state is read from the label's own background image path, so the image is
            // the only record of which mode is active.
            string x = ((System.Windows.Media.ImageBrush)((System.Windows.Controls.Label)sender).Background).ImageSource.ToString();
            // The off image means the single slider is in use; clicking switches to separate X and
            // Y sliders.
            if (x.Contains("LinkOFF.png"))
            {
                // Only the LinkB2 label swaps slider panels; any other sender just gets its image
                // toggled.
                if (((System.Windows.Controls.Label)sender).Name == "LinkB2")
                {
                    SenSliderGrid.Visibility = System.Windows.Visibility.Visible;
                    SenSlider.Visibility = System.Windows.Visibility.Hidden;
                    XY.Visibility = System.Windows.Visibility.Hidden;
                    // Both split sliders start from the single value, so switching modes keeps the
                    // current setting.
                    SenSliderX.Value = SenSlider.Value;
                    SenSliderY.Value = SenSlider.Value;
                    // The labels show the value times 0x64, so a slider value of 4 shows 400.
                    X.Content = SenSlider.Value * 0x64;
                    Y.Content = SenSlider.Value * 0x64;
                }
                // The on image now marks split mode, which is also what
                // SingleKeyFunction_SelectionChanged shows when the two stored values differ.
                MainPage.LabelSet.BackGround((System.Windows.Controls.Label)sender, new Uri(@"pack://application:,,,/Resources/VENTUSX/LinkON.png", UriKind.Absolute), Color1);
            }
            else if (x.Contains("LinkON.png"))
            {
                // The on image means split sliders; clicking goes back to a single slider.
                if (((System.Windows.Controls.Label)sender).Name == "LinkB2")
                {
                    SenSliderGrid.Visibility = System.Windows.Visibility.Hidden;
                    SenSlider.Visibility = System.Windows.Visibility.Visible;
                    XY.Visibility = System.Windows.Visibility.Visible;
                    // The single slider takes the X value; the Y value is dropped on the display.
                    SenSlider.Value = SenSliderX.Value;
                    // Same times-0x64 display as above, for example 7 shows 700.
                    XY.Content = SenSlider.Value * 0x64;
                }
                // The off image now marks the single-slider mode.
                MainPage.LabelSet.BackGround((System.Windows.Controls.Label)sender, new Uri(@"pack://application:,,,/Resources/VENTUSX/LinkOFF.png", UriKind.Absolute), Color1);
            }
            // Any mode change counts as an edit, so the commit buttons are enabled.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        /// <summary>
        /// Handles the single and both split sliders by name; each one moves its value label with
        /// the thumb and stores a converted byte in the button's parameter block.
        /// </summary>
        private void SenSlider_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {
            // ValueChanged can fire while XAML is still loading, before the labels exist, so
            // nothing is written until all three labels are there.
            if (!(X == null | Y == null | XY == null))
            {
                ((System.Windows.Controls.Slider)sender).Value = Convert.ToInt32(((System.Windows.Controls.Slider)sender).Value);
                // The value was just rounded to a whole number above; the assignment raises
                // ValueChanged once more, and that second pass finds the value unchanged.
                if (((System.Windows.Controls.Slider)sender).Name == "SenSliderX")
                {
                    // Moves the label with the thumb: left margin 11 + (value − 1) × 5.7, so value
                    // 1 sits at 11 and value 21 at 125.
                    X.Margin = new System.Windows.Thickness(0xB + (((System.Windows.Controls.Slider)sender).Value - 1.0) * 5.7, 4, 0, 0);
                    X.Content = MainPage.Functions.PathDPIValue(((System.Windows.Controls.Slider)sender).Value);
                    // The X slider sets the first parameter byte through A95PathDPIValue.
                    BProfileData[25 + 4 * ButtonNum] = MainPage.Functions.A95PathDPIValue(((System.Windows.Controls.Slider)sender).Value);
                }
                else if (((System.Windows.Controls.Slider)sender).Name == "SenSliderY")
                {
                    // Same horizontal formula, but 0x21 = 33 pixels lower for the Y label.
                    Y.Margin = new System.Windows.Thickness(0xB + (((System.Windows.Controls.Slider)sender).Value - 1.0) * 5.7, 0x21, 0, 0);
                    Y.Content = MainPage.Functions.PathDPIValue(((System.Windows.Controls.Slider)sender).Value);
                    // The Y slider sets the second parameter byte, so X and Y can differ.
                    BProfileData[26 + 4 * ButtonNum] = MainPage.Functions.A95PathDPIValue(((System.Windows.Controls.Slider)sender).Value);
                }
                else if (((System.Windows.Controls.Slider)sender).Name == "SenSlider")
                {
                    // The single slider's label starts at 0x6D = 109 and sits at 0xB2 = 178 from
                    // the top.
                    XY.Margin = new System.Windows.Thickness(0x6D + (((System.Windows.Controls.Slider)sender).Value - 1.0) * 5.7, 0xB2, 0, 0);
                    XY.Content = MainPage.Functions.PathDPIValue(((System.Windows.Controls.Slider)sender).Value);
                    // In single mode both bytes get the same value; this equality is what
                    // SingleKeyFunction_SelectionChanged later tests to pick linked mode.
                    BProfileData[25 + 4 * ButtonNum] = MainPage.Functions.A95PathDPIValue(((System.Windows.Controls.Slider)sender).Value);
                    BProfileData[26 + 4 * ButtonNum] = MainPage.Functions.A95PathDPIValue(((System.Windows.Controls.Slider)sender).Value);
                }
            }
            // Enabling runs outside the check above, so any value change counts as an edit.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        /// <summary>
        /// Handles a page change in the Function picker: most pages write a type byte and clear the
        /// four parameter bytes right away, the single-key and sensitivity pages leave the bytes to
        /// their own pickers, and the matching panel is shown.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Index -1, set by switchProfile when it resets the pickers, matches no case and
            // changes nothing.
            switch (((System.Windows.Controls.ComboBox)sender).SelectedIndex)
            {
                // Page 0 restores the button's own default, which switchProfile later shows as the
                // matching specific entry; for example button 2's type 1 with mask 0x04 comes back
                // as the single-key "Scroll Button".
                case 0:
                    //Button Function
                    switch (ButtonNum)
                    {
                        // Button 0's default is a type 1 mouse click with mask 0x01, the same
                        // bytes "Click" writes.
                        case 0:
                            BProfileData[14 + ButtonNum] = 0x01;
                            BProfileData[25 + 4 * ButtonNum] = 0x01;
                            BProfileData[26 + 4 * ButtonNum] = 0x00;
                            BProfileData[27 + 4 * ButtonNum] = 0x00;
                            BProfileData[28 + 4 * ButtonNum] = 0x00;
                            break;
                        // Button 1's default is mask 0x02, the same bytes as "Right Button".
                        case 1:
                            BProfileData[14 + ButtonNum] = 0x01;
                            BProfileData[25 + 4 * ButtonNum] = 0x02;
                            BProfileData[26 + 4 * ButtonNum] = 0x00;
                            BProfileData[27 + 4 * ButtonNum] = 0x00;
                            BProfileData[28 + 4 * ButtonNum] = 0x00;
                            break;
                        // Button 2's default is mask 0x04, the same bytes as "Scroll Button".
                        case 2:
                            BProfileData[14 + ButtonNum] = 0x01;
                            BProfileData[25 + 4 * ButtonNum] = 0x04;
                            BProfileData[26 + 4 * ButtonNum] = 0x00;
                            BProfileData[27 + 4 * ButtonNum] = 0x00;
                            BProfileData[28 + 4 * ButtonNum] = 0x00;
                            break;
                        // Button 3's default is mask 0x08, the same bytes as "Backward".
                        case 3:
                            BProfileData[14 + ButtonNum] = 0x01;
                            BProfileData[25 + 4 * ButtonNum] = 0x08;
                            BProfileData[26 + 4 * ButtonNum] = 0x00;
                            BProfileData[27 + 4 * ButtonNum] = 0x00;
                            BProfileData[28 + 4 * ButtonNum] = 0x00;
                            break;
                        // Button 4's default is mask 0x10, the same bytes as "Forward".
                        case 4:
                            BProfileData[14 + ButtonNum] = 0x01;
                            BProfileData[25 + 4 * ButtonNum] = 0x10;
                            BProfileData[26 + 4 * ButtonNum] = 0x00;
                            BProfileData[27 + 4 * ButtonNum] = 0x00;
                            BProfileData[28 + 4 * ButtonNum] = 0x00;
                            break;
                        // Button 5's default is type 0x0D with empty parameters, the same as page
                        // 5 writes.
                        case 5:
                            BProfileData[14 + ButtonNum] = 0x0D;
                            BProfileData[25 + 4 * ButtonNum] = 0x00;
                            BProfileData[26 + 4 * ButtonNum] = 0x00;
                            BProfileData[27 + 4 * ButtonNum] = 0x00;
                            BProfileData[28 + 4 * ButtonNum] = 0x00;
                            break;
                        // Button 6's default is type 0x0B, the same as "Rotate [+]" writes.
                        case 6:
                            BProfileData[14 + ButtonNum] = 0x0B;
                            BProfileData[25 + 4 * ButtonNum] = 0x00;
                            BProfileData[26 + 4 * ButtonNum] = 0x00;
                            BProfileData[27 + 4 * ButtonNum] = 0x00;
                            BProfileData[28 + 4 * ButtonNum] = 0x00;
                            break;
                        // Button 7's default is type 0 with first byte 0, the same as "Scroll Up".
                        case 7:
                            BProfileData[14 + ButtonNum] = 0x00;
                            BProfileData[25 + 4 * ButtonNum] = 0x00;
                            BProfileData[26 + 4 * ButtonNum] = 0x00;
                            BProfileData[27 + 4 * ButtonNum] = 0x00;
                            BProfileData[28 + 4 * ButtonNum] = 0x00;
                            break;
                        // Button 8's default is type 0 with first byte 1, the same as "Scroll
                        // Down".
                        case 8:
                            BProfileData[14 + ButtonNum] = 0x00;
                            BProfileData[25 + 4 * ButtonNum] = 0x01;
                            BProfileData[26 + 4 * ButtonNum] = 0x00;
                            BProfileData[27 + 4 * ButtonNum] = 0x00;
                            BProfileData[28 + 4 * ButtonNum] = 0x00;
                            break;
                        // Any other ButtonNum leaves the bytes unchanged.
                        default:
                            break;
                    }
                    //螢幕
                    SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    // The default page has no panel of its own, so every option panel is hidden.
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    // A default restore is an edit, so both commit buttons become usable.
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                // Page 1, macro: the list is rebuilt from disk first so a macro can be picked from
                // the current files.
                case 1:
                    ListMacro();
                    // Type 6 with empty parameters marks the button as a macro; the macro bytes
                    // themselves are written by WriteMacro.
                    BProfileData[14 + ButtonNum] = 0x06;
                    BProfileData[25 + 4 * ButtonNum] = 0x00;
                    BProfileData[26 + 4 * ButtonNum] = 0x00;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;

                    //螢幕
                    SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    // Only the macro panel is shown on this page.
                    Macro.Visibility = System.Windows.Visibility.Visible;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                // Page 2, single key: no bytes are written here; they are set by the key and mouse
                // pickers or by key capture.
                case 2:
                    // When neither radio button is checked, the mouse one is checked so one picker
                    // is active.
                    if (!(MRB.IsChecked.Value || KRB.IsChecked.Value))
                    {
                        MRB.IsChecked = true;
                    }
                    // Only the single-key panel is shown, and the commit buttons are left as they
                    // were.
                    SingleKey.Visibility = System.Windows.Visibility.Visible;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    break;
                // Page 3, sensitivity: the sub-picker is set from the current type byte instead of
                // writing bytes here.
                case 3:
                    SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    // Type mapping: 0x09 gives 1, 0x0A gives 2, 0x0B gives 4, 0x10 gives 0 and
                    // 0x15 gives 3, the same as switchProfile uses.
                    switch (BProfileData[14 + ButtonNum])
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
                        // Any other type, for example a mouse button, preselects index 1, the same
                        // entry type 0x09 selects.
                        default:
                            SenFunction.SelectedIndex = 1;
                            break;
                    }
                    // Only the sensitivity panel is shown on this page.
                    SenGrid.Visibility = System.Windows.Visibility.Visible;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                // Page 4: type 0x0F with empty parameters, and the launch panel is shown so a
                // program can be picked.
                case 4:
                    BProfileData[14 + ButtonNum] = 0x0F;
                    BProfileData[25 + 4 * ButtonNum] = 0x00;
                    BProfileData[26 + 4 * ButtonNum] = 0x00;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                    SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    // The launch target itself is saved to the registry by
                    // Level_Copy_MouseLeftButtonUp, not in the profile bytes.
                    Launch.Visibility = System.Windows.Visibility.Visible;
                    SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                // Page 5: type 0x0D with empty parameters and no panel.
                case 5:
                    BProfileData[14 + ButtonNum] = 0x0D;
                    BProfileData[25 + 4 * ButtonNum] = 0x00;
                    BProfileData[26 + 4 * ButtonNum] = 0x00;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                    SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                // Page 6: type 0x0E with empty parameters and no panel.
                case 6:
                    BProfileData[14 + ButtonNum] = 0x0E;
                    BProfileData[25 + 4 * ButtonNum] = 0x00;
                    BProfileData[26 + 4 * ButtonNum] = 0x00;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                    SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                // Page 7: type 0xFF, which switchProfile sends back to this page through its
                // default case.
                case 7:
                    BProfileData[14 + ButtonNum] = 0xFF;
                    BProfileData[25 + 4 * ButtonNum] = 0x00;
                    BProfileData[26 + 4 * ButtonNum] = 0x00;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                    SingleKey.Visibility = System.Windows.Visibility.Hidden;
                    Macro.Visibility = System.Windows.Visibility.Hidden;
                    Launch.Visibility = System.Windows.Visibility.Hidden;
                    SenGrid.Visibility = System.Windows.Visibility.Hidden;
                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                // Any other index writes nothing.
                default:
                    break;
            }
        }

        //RadioButton
        private void MRB_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Shared by both radio buttons: whichever is checked enables its own picker and
            // disables the other's, and the commit buttons are enabled only if that picker already
            // holds a choice.
            if (MRB.IsChecked.Value)
            {
                // Mouse mode: the mouse list is active and both the key list and the captured-key
                // fields are disabled.
                SingleKeyFunction.IsEnabled = true;
                SingleKeyFunction2.IsEnabled = false;
                CL1.IsEnabled = false;
                AL1.IsEnabled = false;
                // With no mouse entry chosen there is nothing valid to commit yet.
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
                // Keyboard mode: the key list and captured-key fields are active, and the mouse
                // list is disabled.
                SingleKeyFunction2.IsEnabled = true;
                SingleKeyFunction.IsEnabled = false;
                CL1.IsEnabled = true;
                AL1.IsEnabled = true;
                // An empty captured-key text means no key was recorded yet, so committing stays
                // off.
                if (AL1.Text.ToString() == "")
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
        /// Turns the chosen entry into the button's type and parameter bytes. The shown text is
        /// first converted to English, so the comparisons below work for every UI language;
        /// "Temporary" also rebuilds the sensitivity sliders.
        /// </summary>
        private void SingleKeyFunction_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // A cleared picker (-1) changes no bytes but still enables the commit buttons at the
            // end.
            if (((System.Windows.Controls.ComboBox)sender).SelectedIndex > -1)
            {
                // Entries are ComboBoxItems whose text is localized; ReturnEnglish maps it back to
                // the English name tested below.
                string M = MainPage.Language.ReturnEnglish(((System.Windows.Controls.ComboBoxItem)((System.Windows.Controls.ComboBox)sender).Items[((System.Windows.Controls.ComboBox)sender).SelectedIndex]).Content.ToString());

                // Mouse buttons use type 1 with a button mask in the first parameter byte; these
                // masks are what switchProfile decodes for type 1.
                if (M == "Click")
                {
                    BProfileData[14 + ButtonNum] = 0x01;
                    BProfileData[25 + 4 * ButtonNum] = 0x01;
                    BProfileData[26 + 4 * ButtonNum] = 0x00;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                }
                else if (M == "Right Button")
                {
                    BProfileData[14 + ButtonNum] = 0x01;
                    BProfileData[25 + 4 * ButtonNum] = 0x02;
                    BProfileData[26 + 4 * ButtonNum] = 0x00;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                }
                else if (M == "Scroll Button")
                {
                    BProfileData[14 + ButtonNum] = 0x01;
                    BProfileData[25 + 4 * ButtonNum] = 0x04;
                    BProfileData[26 + 4 * ButtonNum] = 0x00;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                }
                else if (M == "Double Click")
                {
                    // Double click uses type 0x04 with parameters 0x01, 0x02, 0x10 and 0x10;
                    // switchProfile maps type 4 back to index 3 without reading them.
                    BProfileData[14 + ButtonNum] = 0x04;
                    BProfileData[25 + 4 * ButtonNum] = 0x01;
                    BProfileData[26 + 4 * ButtonNum] = 0x02;
                    BProfileData[27 + 4 * ButtonNum] = 0x10;
                    BProfileData[28 + 4 * ButtonNum] = 0x10;
                }
                else if (M == "Backward")
                {
                    BProfileData[14 + ButtonNum] = 0x01;
                    BProfileData[25 + 4 * ButtonNum] = 0x08;
                    BProfileData[26 + 4 * ButtonNum] = 0x00;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                }
                else if (M == "Forward")
                {
                    BProfileData[14 + ButtonNum] = 0x01;
                    BProfileData[25 + 4 * ButtonNum] = 0x10;
                    BProfileData[26 + 4 * ButtonNum] = 0x00;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                }
                else if (M == "Scroll Up")
                {
                    // Wheel actions use type 0 with first byte 0 for up and 1 for down.
                    BProfileData[14 + ButtonNum] = 0x00;
                    BProfileData[25 + 4 * ButtonNum] = 0x00;
                    BProfileData[26 + 4 * ButtonNum] = 0x00;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                }
                else if (M == "Scroll Down")
                {
                    BProfileData[14 + ButtonNum] = 0x00;
                    BProfileData[25 + 4 * ButtonNum] = 0x01;
                    BProfileData[26 + 4 * ButtonNum] = 0x00;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                }
                else if (M == "Volume Down")
                {
                    // Media keys use type 3; "Volume Down" stores 0xEA and "Volume Up" 0xE9 in the
                    // first byte with the second byte 0.
                    BProfileData[14 + ButtonNum] = 0x03;
                    BProfileData[25 + 4 * ButtonNum] = 0xEA;
                    BProfileData[26 + 4 * ButtonNum] = 0x00;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                }
                else if (M == "Volume Up")
                {
                    BProfileData[14 + ButtonNum] = 0x03;
                    BProfileData[25 + 4 * ButtonNum] = 0xE9;
                    BProfileData[26 + 4 * ButtonNum] = 0x00;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                }
                else if (M == "Temporary")
                {
                    // Equal X and Y bytes mean the two axes were linked, so the single slider is
                    // shown.
                    if (BProfileData[25 + 4 * ButtonNum] == BProfileData[26 + 4 * ButtonNum])
                    {
                        // Linked mode: the level panel hides and the slider, link button and value
                        // label appear.
                        Level.Visibility = System.Windows.Visibility.Hidden;
                        SenSlider.Visibility = System.Windows.Visibility.Visible;
                        ENXY.Visibility = System.Windows.Visibility.Visible;
                        LinkB2.Visibility = System.Windows.Visibility.Visible;
                        SenSliderGrid.Visibility = System.Windows.Visibility.Visible;
                        XY.Visibility = System.Windows.Visibility.Visible;
                        // Any SystemException from the slider conversion or assignment falls back
                        // to 1 for both bytes.
                        try
                        {
                            // When the button already has type 0x10, the slider is set from the
                            // stored byte.
                            if (BProfileData[14 + ButtonNum] == 0x10)
                            {
                                SenSlider.Value = MainPage.Functions.A95PathSliderValue(BProfileData[25 + 4 * ButtonNum]);
                            }
                            else if (SenSlider.Value == 1)
                            {
                                // Otherwise, with the slider at 1, the bytes are set to 1
                                // directly, because assigning the same slider value would not
                                // raise ValueChanged.
                                BProfileData[25 + 4 * ButtonNum] = 0x01;
                                BProfileData[26 + 4 * ButtonNum] = 0x01;
                            }
                            else
                            {
                                // Otherwise the slider is set from the stored byte, and
                                // ValueChanged writes both bytes from it.
                                SenSlider.Value = MainPage.Functions.A95PathSliderValue(BProfileData[25 + 4 * ButtonNum]);
                            }
                        }
                        catch (SystemException)
                        {
                            // The fallback of 1 for both bytes is the same as the starting value
                            // used below.
                            BProfileData[25 + 4 * ButtonNum] = 0x01;
                            BProfileData[26 + 4 * ButtonNum] = 0x01;
                        }
                        // The off image marks linked mode, matching the LinkB handler.
                        MainPage.LabelSet.BackGround(LinkB2, new Uri(@"pack://application:,,,/Resources/VENTUSX/LinkOFF.png", UriKind.Absolute), Color1);
                    }
                    else
                    {
                        // Unequal bytes: the split X and Y sliders are shown and the single slider
                        // hidden.
                        Level.Visibility = System.Windows.Visibility.Hidden;
                        SenSlider.Visibility = System.Windows.Visibility.Hidden;
                        ENXY.Visibility = System.Windows.Visibility.Visible;
                        LinkB2.Visibility = System.Windows.Visibility.Visible;
                        SenSliderGrid.Visibility = System.Windows.Visibility.Visible;
                        XY.Visibility = System.Windows.Visibility.Hidden;
                        // Existing type 0x10 keeps its separate X and Y values.
                        if (BProfileData[14 + ButtonNum] == 0x10)
                        {
                            try
                            {
                                // Each split slider is set from its own byte; ValueChanged then
                                // writes them back to the same offsets.
                                SenSliderX.Value = MainPage.Functions.A95PathSliderValue(BProfileData[25 + 4 * ButtonNum]);
                                SenSliderY.Value = MainPage.Functions.A95PathSliderValue(BProfileData[26 + 4 * ButtonNum]);
                            }
                            catch (SystemException)
                            {
                                // On a conversion error both axes reset to 1.
                                BProfileData[25 + 4 * ButtonNum] = 0x01;
                                BProfileData[26 + 4 * ButtonNum] = 0x01;
                            }
                            // The on image marks split mode.
                            MainPage.LabelSet.BackGround(LinkB2, new Uri(@"pack://application:,,,/Resources/VENTUSX/LinkON.png", UriKind.Absolute), Color1);
                        }
                        else
                        {
                            // Coming from another type, the unequal bytes are not sensitivity
                            // values, so everything resets to 1 in linked mode.
                            SenSlider.Value = 1;
                            SenSliderX.Value = 1;
                            SenSliderY.Value = 1;
                            BProfileData[25 + 4 * ButtonNum] = 0x01;
                            BProfileData[26 + 4 * ButtonNum] = 0x01;
                            // The label shows 1 × 0x64 = 100.
                            XY.Content = SenSlider.Value * 0x64;
                            SenSliderGrid.Visibility = System.Windows.Visibility.Hidden;
                            SenSlider.Visibility = System.Windows.Visibility.Visible;
                            MainPage.LabelSet.BackGround(LinkB2, new Uri(@"pack://application:,,,/Resources/VENTUSX/LinkOFF.png", UriKind.Absolute), Color1);
                        }
                    }
                    // The type is set last, so the checks above still see the previous type byte.
                    BProfileData[14 + ButtonNum] = 0x10;
                }
                else if (M == "Level up")
                {
                    // Level and rotate entries show the level panel and hide every slider.
                    Level.Visibility = System.Windows.Visibility.Visible;
                    SenSlider.Visibility = System.Windows.Visibility.Hidden;
                    ENXY.Visibility = System.Windows.Visibility.Hidden;
                    LinkB2.Visibility = System.Windows.Visibility.Hidden;
                    SenSliderGrid.Visibility = System.Windows.Visibility.Hidden;
                    XY.Visibility = System.Windows.Visibility.Hidden;
                    // "Level up" is type 0x09 with empty parameters, which switchProfile and
                    // ComboBox_SelectionChanged both map to sensitivity index 1.
                    BProfileData[14 + ButtonNum] = 0x09;
                    BProfileData[25 + 4 * ButtonNum] = 0x00;
                    BProfileData[26 + 4 * ButtonNum] = 0x00;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                }
                else if (M == "Level down")
                {
                    Level.Visibility = System.Windows.Visibility.Visible;
                    SenSlider.Visibility = System.Windows.Visibility.Hidden;
                    ENXY.Visibility = System.Windows.Visibility.Hidden;
                    LinkB2.Visibility = System.Windows.Visibility.Hidden;
                    SenSliderGrid.Visibility = System.Windows.Visibility.Hidden;
                    XY.Visibility = System.Windows.Visibility.Hidden;
                    // "Level down" is type 0x0A.
                    BProfileData[14 + ButtonNum] = 0x0A;
                    BProfileData[25 + 4 * ButtonNum] = 0x00;
                    BProfileData[26 + 4 * ButtonNum] = 0x00;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                }
                else if (M == "On The Fly")
                {
                    // "On The Fly" hides every sensitivity control, because it has no value to set
                    // here.
                    Level.Visibility = System.Windows.Visibility.Hidden;
                    SenSlider.Visibility = System.Windows.Visibility.Hidden;
                    ENXY.Visibility = System.Windows.Visibility.Hidden;
                    LinkB2.Visibility = System.Windows.Visibility.Hidden;
                    SenSliderGrid.Visibility = System.Windows.Visibility.Hidden;
                    XY.Visibility = System.Windows.Visibility.Hidden;
                    // Type 0x15 with first byte 1.
                    BProfileData[14 + ButtonNum] = 0x15;
                    BProfileData[25 + 4 * ButtonNum] = 0x01;
                    BProfileData[26 + 4 * ButtonNum] = 0x00;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                }
                else if (M == "Rotate [+]")
                {
                    Level.Visibility = System.Windows.Visibility.Visible;
                    SenSlider.Visibility = System.Windows.Visibility.Hidden;
                    ENXY.Visibility = System.Windows.Visibility.Hidden;
                    LinkB2.Visibility = System.Windows.Visibility.Hidden;
                    SenSliderGrid.Visibility = System.Windows.Visibility.Hidden;
                    XY.Visibility = System.Windows.Visibility.Hidden;
                    // "Rotate [+]" is type 0x0B and shows the level panel.
                    BProfileData[14 + ButtonNum] = 0x0B;
                    BProfileData[25 + 4 * ButtonNum] = 0x00;
                    BProfileData[26 + 4 * ButtonNum] = 0x00;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                }
                else if (M == "Rotate [-]")
                {
                    Level.Visibility = System.Windows.Visibility.Visible;
                    SenSlider.Visibility = System.Windows.Visibility.Hidden;
                    ENXY.Visibility = System.Windows.Visibility.Hidden;
                    LinkB2.Visibility = System.Windows.Visibility.Hidden;
                    SenSliderGrid.Visibility = System.Windows.Visibility.Hidden;
                    XY.Visibility = System.Windows.Visibility.Hidden;
                    // "Rotate [-]" is type 0x0C.
                    BProfileData[14 + ButtonNum] = 0x0C;
                    BProfileData[25 + 4 * ButtonNum] = 0x00;
                    BProfileData[26 + 4 * ButtonNum] = 0x00;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                }
                else if (M == "Web Browser")
                {
                    // Two-byte media codes are split low byte first: "Web Browser" stores 0x23
                    // then 0x02, which switchProfile checks in the reverse order.
                    BProfileData[14 + ButtonNum] = 0x03;
                    BProfileData[25 + 4 * ButtonNum] = 0x23;
                    BProfileData[26 + 4 * ButtonNum] = 0x02;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                }
                else if (M == "Media Player")
                {
                    // "Media Player" stores 0x83 then 0x01.
                    BProfileData[14 + ButtonNum] = 0x03;
                    BProfileData[25 + 4 * ButtonNum] = 0x83;
                    BProfileData[26 + 4 * ButtonNum] = 0x01;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                }
                else if (M == "Play/ Pause")
                {
                    // "Play/ Pause", "Next Track" and "Prev Track" store one byte, 0xCD, 0xB5 and
                    // 0xB6, with the second byte 0.
                    BProfileData[14 + ButtonNum] = 0x03;
                    BProfileData[25 + 4 * ButtonNum] = 0xCD;
                    BProfileData[26 + 4 * ButtonNum] = 0x00;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                }
                else if (M == "Next Track")
                {
                    BProfileData[14 + ButtonNum] = 0x03;
                    BProfileData[25 + 4 * ButtonNum] = 0xB5;
                    BProfileData[26 + 4 * ButtonNum] = 0x00;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                }
                else if (M == "Prev Track")
                {
                    BProfileData[14 + ButtonNum] = 0x03;
                    BProfileData[25 + 4 * ButtonNum] = 0xB6;
                    BProfileData[26 + 4 * ButtonNum] = 0x00;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                }
                else if (M == "Right Arrow")
                {
                    // Keyboard presets use type 2 with the modifier mask in the first byte and the
                    // key in the second; the arrows have no modifier.
                    BProfileData[14 + ButtonNum] = 0x02;
                    BProfileData[25 + 4 * ButtonNum] = 0x00;
                    BProfileData[26 + 4 * ButtonNum] = 0x4F;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                }
                else if (M == "Left Arrow")
                {
                    BProfileData[14 + ButtonNum] = 0x02;
                    BProfileData[25 + 4 * ButtonNum] = 0x00;
                    BProfileData[26 + 4 * ButtonNum] = 0x50;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                }
                else if (M == "Down Arrow")
                {
                    BProfileData[14 + ButtonNum] = 0x02;
                    BProfileData[25 + 4 * ButtonNum] = 0x00;
                    BProfileData[26 + 4 * ButtonNum] = 0x51;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                }
                else if (M == "Up Arrow")
                {
                    BProfileData[14 + ButtonNum] = 0x02;
                    BProfileData[25 + 4 * ButtonNum] = 0x00;
                    BProfileData[26 + 4 * ButtonNum] = 0x52;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                }
                else if (M == "Web Browser Home")
                {
                    // "Web Browser Home" combines modifier 0x04 with key 0x4A.
                    BProfileData[14 + ButtonNum] = 0x02;
                    BProfileData[25 + 4 * ButtonNum] = 0x04;
                    BProfileData[26 + 4 * ButtonNum] = 0x4A;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                }
                else if (M == "Web Browser refresh")
                {
                    // "Web Browser refresh" is key 0x3E with no modifier.
                    BProfileData[14 + ButtonNum] = 0x02;
                    BProfileData[25 + 4 * ButtonNum] = 0x00;
                    BProfileData[26 + 4 * ButtonNum] = 0x3E;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                }
                else if (M == "Copy")
                {
                    // "Copy" is modifier 0x01 with key 0x06.
                    BProfileData[14 + ButtonNum] = 0x02;
                    BProfileData[25 + 4 * ButtonNum] = 0x01;
                    BProfileData[26 + 4 * ButtonNum] = 0x06;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                    // The captured-key text is cleared, so a stale recorded key is not shown next
                    // to a preset.
                    AL1.Text = "";
                }
                else if (M == "Paste")
                {
                    // "Paste" is modifier 0x01 with key 0x19.
                    BProfileData[14 + ButtonNum] = 0x02;
                    BProfileData[25 + 4 * ButtonNum] = 0x01;
                    BProfileData[26 + 4 * ButtonNum] = 0x19;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                    AL1.Text = "";
                }
                else if (M == "Alt-Tab")
                {
                    // "Alt-Tab" is modifier 0x04 with key 0x2B.
                    BProfileData[14 + ButtonNum] = 0x02;
                    BProfileData[25 + 4 * ButtonNum] = 0x04;
                    BProfileData[26 + 4 * ButtonNum] = 0x2B;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                    AL1.Text = "";
                }
                else if (M == "Show Desktop")
                {
                    // "Show Desktop" is modifier 0x08 with key 0x07.
                    BProfileData[14 + ButtonNum] = 0x02;
                    BProfileData[25 + 4 * ButtonNum] = 0x08;
                    BProfileData[26 + 4 * ButtonNum] = 0x07;
                    BProfileData[27 + 4 * ButtonNum] = 0x00;
                    BProfileData[28 + 4 * ButtonNum] = 0x00;
                    AL1.Text = "";
                }
            }
            // Any selection change counts as an edit, even an entry with no branch above.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        /// <summary>
        /// Marks the press handled so it stops bubbling past the launch label.
        /// </summary>
        private void Level_Copy_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Hover image for the launch label.
        /// </summary>
        private void Level_Copy_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((System.Windows.Controls.Label)sender, new Uri(@"pack://application:,,,/Resources/VENTUSX/KeyAssLaunchON.png", UriKind.Absolute), Color1);
        }

        /// <summary>
        /// Normal image when the pointer leaves the launch label.
        /// </summary>
        private void Level_Copy_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((System.Windows.Controls.Label)sender, new Uri(@"pack://application:,,,/Resources/VENTUSX/KeyAssLaunchOFF.png", UriKind.Absolute), Color1);
        }

        /// <summary>
        /// Lets the user pick a program and saves it to the registry immediately; only Cancel,
        /// which writes back LaunchApp, puts the previous target back.
        /// </summary>
        private void Level_Copy_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Index 0 is the chosen path and index 1 its name, in the same order LaunchApp uses.
            string[] s = MainPage.WinFormControls.SelectLinkFile(false);
            // Same registry chain as Cancel: each level is created if missing, then reopened with
            // write access.
            Microsoft.Win32.RegistryKey R_local = Microsoft.Win32.Registry.CurrentUser;
            R_local = R_local.OpenSubKey("Software", true);
            R_local = R_local.CreateSubKey("PelbeRex");
            R_local = Microsoft.Win32.Registry.CurrentUser;
            R_local = R_local.OpenSubKey("Software", true);
            R_local = R_local.OpenSubKey("PelbeRex", true);
            R_local = R_local.CreateSubKey("GAMING MOUSE");
            R_local = Microsoft.Win32.Registry.CurrentUser;
            R_local = R_local.OpenSubKey("Software", true);
            R_local = R_local.OpenSubKey("PelbeRex", true);
            R_local = R_local.OpenSubKey("GAMING MOUSE", true);
            R_local = R_local.CreateSubKey("VENTUS");
            R_local = Microsoft.Win32.Registry.CurrentUser;
            R_local = R_local.OpenSubKey("Software", true);
            R_local = R_local.OpenSubKey("PelbeRex", true);
            R_local = R_local.OpenSubKey("GAMING MOUSE", true);
            R_local = R_local.OpenSubKey("VENTUS", true);
            // Same value names as Cancel uses, for example "Profile0Button3App" for profile 0 and
            // button 3.
            R_local.SetValue("Profile" + MainPage.Define.NowProfile + "Button" + ButtonNum + "App", s[0]);
            R_local.SetValue("Profile" + MainPage.Define.NowProfile + "Button" + ButtonNum + "AppName", s[1]);
            // A new launch target counts as an edit.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        /// <summary>
        /// Opens the level dialog on the Apply baseline. When it reports true, both arrays are
        /// reloaded from the shared profile copy; either way the controls are redecoded while the
        /// baseline array is kept.
        /// </summary>
        private void Level_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The baseline array itself is passed, not a copy.
            LevelSet = new LevelSetting(BProfileRawData);
            // ShowDialog blocks until the level dialog closes, so the checks below see its final
            // result.
            LevelSet.ShowDialog();
            // DialogResult is read after the dialog closes; true means the shared copy is the new
            // reference.
            if (LevelSet.DialogResult.Value)
            {
                for (int i = 0; BProfileData.Length > i; i++)
                {
                    // Both the baseline and working copy take the shared bytes, so earlier edits
                    // in this window are replaced.
                    BProfileRawData[i] = EEPROM.EEPROMAddress.ProfileData[i];
                    BProfileData[i] = EEPROM.EEPROMAddress.ProfileData[i];
                }
            }
            // LevelSetting's Cancel leaves the device alone, so the Apply baseline is kept.
            byte[] RawData = BProfileRawData;
            // initData replaces both arrays, so the baseline reference is saved first and put back
            // afterwards.
            initData(BProfileData);
            // Keeps the saved baseline, so Apply and Cancel still compare with it.
            BProfileRawData = RawData;
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        /// <summary>
        /// Stores the chosen repeat mode in bytes 0 and 1 of MacroData; selecting the repeat-count
        /// entry asks for a count first.
        /// </summary>
        private void MRepeat_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Enabled before the switch, so the -1 case below can turn them back off.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
            switch (MRepeat.SelectedIndex)
            {
                // Index 0 stores mode 0x05 with count 0; switchProfile maps code 5 back to this
                // index.
                case 0:
                    MacroData[0x00] = 0x05;
                    MacroData[0x01] = 0x00;
                    break;
                case 1:
                    // The count dialog opens only while this window is active, so when
                    // switchProfile restores index 1 during construction no dialog appears and
                    // MacroData keeps its bytes.
                    if (IsActive)
                    {
                        // The dialog is kept in MacroWindow so closing or activating this window
                        // reaches it.
                        MacroWindow = new MacroCount();
                        MacroWindow.ShowDialog();
                        if (MacroWindow.DialogResult.Value)
                        {
                            // The count comes from MainPage.Define.RepeatCount, which the dialog
                            // is expected to set, with mode 0x0C.
                            MacroData[0x01] = MainPage.Define.RepeatCount;
                            MacroData[0x00] = 0x0C;
                        }
                        else
                        {
                            // Cancelling falls back to index 0, which runs this handler again and
                            // stores mode 0x05.
                            MRepeat.SelectedIndex = 0;
                        }
                    }
                    break;
                // Index 2 stores mode 0x07 with count 0.
                case 2:
                    MacroData[0x01] = 0x00;
                    MacroData[0x00] = 0x07;
                    break;
                // Index 3 stores mode 0x04 with count 0.
                case 3:
                    MacroData[0x00] = 0x04;
                    MacroData[0x01] = 0x00;
                    break;
                // No selection, as set by MAssign_SelectionChanged after a file load, disables
                // committing until a mode is chosen.
                case -1:
                    ApplyB.IsEnabled = false;
                    OKB.IsEnabled = false;
                    break;
            }
        }

        /// <summary>
        /// Loads the chosen macro file into MacroData and makes the user pick a repeat mode again.
        /// </summary>
        private void MAssign_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // A cleared list (-1) leaves MacroData and MRepeat unchanged.
            if (MAssign.SelectedIndex > -1)
            {
                // The path is MacroFolder + tooltip + ".mac", which rebuilds the file ListMacro
                // found; WriteMacro reads up to index 291, so the file must be at least 292 bytes
                // long.
                MacroData = System.IO.File.ReadAllBytes(MacroFolder + ((System.Windows.Controls.ComboBoxItem)MAssign.Items[MAssign.SelectedIndex]).ToolTip + ".mac");
                // The repeat picker is only usable once a file is loaded.
                MRepeat.IsEnabled = true;
                // Resetting to -1 is needed because the loaded file overwrote bytes 0 and 1; the
                // -1 case disables committing until a mode is chosen again.
                MRepeat.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Marks every key press handled so nothing is typed into the text box; its text only
        /// changes through raw-input capture in WndProc or through the preset branches that clear
        /// it.
        /// </summary>
        private void AL1_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            e.Handled = true;
        }
    }
}
