/*
 * Edits the assignment of one mouse button inside a copy of a profile's bytes and sends the result
 * to the device as feature reports. The constructor copies the caller's bytes through initData,
 * and switchProfile turns the stored type and parameter bytes into selector choices. Those
 * selections raise the same handlers a user would, and the handlers rewrite the button's five
 * bytes. Further edits come from the selectors, the sensitivity sliders, the launch and level
 * dialogs, macro files, and keys captured from raw input in WndProc. Apply sends bytes that differ
 * from a local baseline, OK sends bytes that differ from the shared
 * EEPROM.EEPROMAddress.ProfileData and updates it, and Cancel sends ProfileData back.
 * Define.NowProfile, Define.MouseDevice and the EEPROM caches are shared with the rest of the
 * program, and LoadProfileData fills those caches by reading the device one address at a time.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using PritaTix.MainPage;


namespace PritaTix.WindowControl.FBLACKV2
{
    /// <summary>
    ///     ButtonAssBackGround.xaml 的互動邏輯
    /// </summary>
    public partial class ButtonAssBackGround : Window
    {
        /// <summary>
        /// White brush passed as the colour argument to every LabelSet.BackGround call in this
        /// dialog, for both the ON and the OFF images of the hover and link labels.
        /// </summary>
        private readonly SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        /// <summary>
        /// Last pointer position relative to this window, written by Window_MouseMove and read by
        /// Window_MouseLeftButtonDown. It starts at (0, 0), which lies inside the drag strip, so a
        /// press that comes before any mouse move counts as a press in the strip.
        /// </summary>
        private Point WindowMouseXY = new Point();
        /// <summary>
        /// Working copy of the profile bytes this dialog edits. Button n keeps its action type at
        /// index 14 + n and four parameter bytes at 25 + 4n to 28 + 4n. For n = 2 that is the type
        /// at 16 and parameters at 33 to 36; for n = 8, the type at 22 and parameters at 57 to 60.
        /// The selection handlers change only these five bytes.
        /// </summary>
        private byte[] BProfileData;
        /// <summary>
        /// Copy of the bytes as loaded or as last sent by Apply. Apply sends only the indexes where
        /// the working copy differs from this array. OK and Cancel also compare against
        /// EEPROM.EEPROMAddress.ProfileData, so they resend what Apply left different there.
        /// </summary>
        private byte[] BProfileRawData;
        /// <summary>
        /// Index of the button being edited; WriteMacro handles 0 to 8. It is assigned before
        /// initData because every offset is derived from it.
        /// </summary>
        private readonly int ButtonNum;
        /// <summary>
        /// LevelSetting dialog from the last click on the Level label, held as a plain Window so
        /// Window_Closing and Window_Activated can close or activate it without knowing its type.
        /// It is null until the Level label is first clicked and is only ever replaced, never
        /// cleared.
        /// </summary>
        private Window LevelSet;
        /// <summary>
        /// Macro files (*.mac) are listed from this folder under the user's Documents folder,
        /// subfolders included. The trailing backslash lets ListMacro strip the prefix and lets
        /// MAssign_SelectionChanged rebuild the full path by plain concatenation.
        /// </summary>
        private readonly string MacroFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\PelbeRex\GAMING MOUSE\BLACK V2\Macro\";
        /// <summary>
        /// MacroCount dialog created when Repeat Count is chosen while this window is active; null
        /// until then. Like LevelSet it is replaced on each use and never cleared, so after its
        /// dialog returns it still refers to that closed window.
        /// </summary>
        private Window MacroWindow;
        /// <summary>
        /// Result of the last MainPage.Macro.RecordMacro call in WndProc. Only two of its members
        /// are read: Action must equal Language.S75 before anything is written, and Button picks
        /// either a modifier bit or, through GetKeyScanCode, the key code stored in the profile
        /// bytes.
        /// </summary>
        private MainPage.Macro.Macrox KeyData = new MainPage.Macro.Macrox();

        /// <summary>
        /// App path and display name read at the end of switchProfile. Cancel writes this pair back
        /// to the registry.
        /// </summary>
        private string[] LaunchApp = { "", "" };

        /// <summary>
        /// Macro image sent by WriteMacro. Bytes 0 to 3 go to the button's four-byte slot in
        /// reverse order, bytes 5 to 39 to the 35-byte block and bytes 40 to 291 to the 252-byte
        /// block. MAssign_SelectionChanged replaces the whole array with a file's contents, and
        /// MRepeat_SelectionChanged then overwrites bytes 0 and 1.
        /// </summary>
        private byte[] MacroData = new byte[292];

        /// <summary>
        /// InitializeComponent must run first so the named controls exist. initData copies Data, so
        /// edits made here never touch the caller's array.
        /// </summary>
        public ButtonAssBackGround(byte[] Data, int Num)
        {
            InitializeComponent();
            // PathUIString receives MainG's child elements, as in the two Warning dialogs. It runs
            // before initData, so every selection that switchProfile makes happens after it has
            // gone over the controls.
            Functions.PathUIString(MainG.Children);
            // ButtonNum is readonly, so one dialog edits one button for its whole life; another
            // button needs a new dialog. For ButtonNum 8 the highest index touched is 28 + 4 × 8 =
            // 60, so the profile array passed in must hold at least 61 bytes.
            ButtonNum = Num;
            // Data must not be null, because initData reads Data.Length before anything else.
            // After this call the handlers raised by switchProfile may already have changed the
            // working copy.
            initData(Data);
        }

        /// <summary>
        /// Makes EEPROM.EEPROMAddress.ProfileData and ProfileName hold profile P (0 to 4). The
        /// first call for a profile reads the device one byte at a time and fills that profile's
        /// Data and Name caches. A non-null ProfileNData marks the cache as filled, and later calls
        /// only copy from it. Any other P does nothing.
        /// </summary>
        private void LoadProfileData(byte P)
        {
            // Each of the five cases repeats the same read sequence. They differ only in the
            // header address, the data address and which P*L, Profile*Data and Profile*Name fields
            // they fill.
            switch (P)
            {
                case 0:
                    // Only the null test decides the path. Any non-null Profile1Data is copied
                    // into ProfileData as if it had been read from the device, whatever it holds.
                    if (EEPROM.EEPROMAddress.Profile1Data == null)
                    {
                        // 15104 is 0x3B00, sent as low byte 15104 % 256 = 0 and high byte 15104 /
                        // 256 = 59. The five profile headers sit 64 bytes apart: 15104, 15168,
                        // 15232, 15296, 15360.
                        var Address = 15104;

                        // Each read is a SetFeature that selects one address, followed by a
                        // GetFeature whose byte 2 holds the value stored there.
                        Functions.SetFeature(new byte[] { 0, 0xDF, Convert.ToByte(Address % 256), 0x00, Convert.ToByte(Address / 256) }, Define.MouseDevice, 9);
                        // Only index 2 of the returned report is used, here and in every read
                        // below. The report is fetched with the same device and the same trailing
                        // 9 as the SetFeature that selected the address.
                        var Data = Functions.GetFeature(0, Define.MouseDevice, 9);

                        // The byte at the header's base address goes to both the per-profile P1L
                        // and the shared PL.
                        EEPROM.EEPROMAddress.P1L = Data[2];
                        // PL is written only on this device-read path. A later call that takes the
                        // cached branch, for this or any other profile, leaves PL and the P*L
                        // fields as they were.
                        EEPROM.EEPROMAddress.PL = Data[2];

                        // This nine-byte array is replaced by each GetFeature result inside the
                        // loop, so the contents it is created with are never read.
                        var TempData = new byte[9];

                        // Addresses base + 1 to base + 46 fill name indexes 0 to 45, so both name
                        // arrays need at least 46 entries.
                        for (var x = 1; x < 47; x++)
                        {
                            // For x = 46 the address is 15150, sent as low byte 15150 % 256 = 46
                            // and high byte 15150 / 256 = 59. The zero between them is the same
                            // filler byte the header read sends.
                            Functions.SetFeature(new byte[] { 0, 0xDF, Convert.ToByte((Address + x) % 256), 0x00, Convert.ToByte((Address + x) / 256) }, Define.MouseDevice, 9);
                            TempData = Functions.GetFeature(0, Define.MouseDevice, 9);

                            // ProfileName and Profile1Name are filled in the same step, so after
                            // the loop the shared name array and the first profile's cache hold
                            // the same 46 bytes.
                            EEPROM.EEPROMAddress.ProfileName[x - 1] = TempData[2];
                            EEPROM.EEPROMAddress.Profile1Name[x - 1] = TempData[2];
                        }

                        // Profile data starts at 0x100 for the first profile and steps by 0x50
                        // (0x150, 0x1A0, 0x200, 0x250). 70 bytes of each 80-byte step are read.
                        Address = 0x100;

                        // Allocating the cache here is what marks this profile as read. It is
                        // sized like ProfileData, so entries from 70 upward stay zero.
                        EEPROM.EEPROMAddress.Profile1Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];

                        // Each byte costs one SetFeature and one GetFeature. A first load of a
                        // profile therefore makes 1 + 46 + 70 = 117 address selections, each
                        // followed by one read.
                        for (var x = 0; x < 70; x++)
                        {
                            // The last read, x = 69, addresses 0x100 + 69 = 325, sent as low byte
                            // 69 and high byte 1. The range 0x100 to 0x145 ends before 0x150,
                            // where the second profile's data starts.
                            Functions.SetFeature(new byte[] { 0, 0xDF, Convert.ToByte((Address + x) % 256), 0x00, Convert.ToByte((Address + x) / 256) }, Define.MouseDevice, 9);
                            TempData = Functions.GetFeature(0, Define.MouseDevice, 9);

                            // Only indexes 0 to 69 of ProfileData are written on this path, so any
                            // entries from 70 upward keep the values they held before the call.
                            EEPROM.EEPROMAddress.ProfileData[x] = TempData[2];
                            EEPROM.EEPROMAddress.Profile1Data[x] = TempData[2];
                        }
                    }
                    else
                    {
                        // Cached path. It copies the whole cache, which is why the cache has
                        // ProfileData's length.
                        for (var X = 0; EEPROM.EEPROMAddress.Profile1Data.Length > X; X++)
                        {
                            // ProfileData must be at least as long as the cache. It is, because
                            // the cache was allocated with ProfileData's length when it was first
                            // filled.
                            EEPROM.EEPROMAddress.ProfileData[X] = EEPROM.EEPROMAddress.Profile1Data[X];
                        }
                        for (var X = 0; EEPROM.EEPROMAddress.Profile1Name.Length > X; X++)
                        {
                            // The name copy runs over the whole Profile1Name array, so ProfileName
                            // must be at least as long as it.
                            EEPROM.EEPROMAddress.ProfileName[X] = EEPROM.EEPROMAddress.Profile1Name[X];
                        }
                    }
                    break;
                case 1:
                    // The second profile's cache is tested the same way: a null Profile2Data sends
                    // the call to the device, anything else to the copy branch.
                    if (EEPROM.EEPROMAddress.Profile2Data == null)
                    {
                        // Same sequence as the first profile, with the header at 15168 and data
                        // from 0x150.
                        var Address = 15168;

                        // 15168 is 0x3B40, sent as low byte 64 and high byte 59.
                        Functions.SetFeature(new byte[] { 0, 0xDF, Convert.ToByte(Address % 256), 0x00, Convert.ToByte(Address / 256) }, Define.MouseDevice, 9);
                        var Data = Functions.GetFeature(0, Define.MouseDevice, 9);

                        // P2L takes the header byte, and PL is overwritten with it too, so PL
                        // follows whichever profile was most recently read from the device.
                        EEPROM.EEPROMAddress.P2L = Data[2];
                        EEPROM.EEPROMAddress.PL = Data[2];

                        var TempData = new byte[9];

                        for (var x = 1; x < 47; x++)
                        {
                            // The last name address is 15168 + 46 = 15214, sent as low byte 110
                            // and high byte 59.
                            Functions.SetFeature(new byte[] { 0, 0xDF, Convert.ToByte((Address + x) % 256), 0x00, Convert.ToByte((Address + x) / 256) }, Define.MouseDevice, 9);
                            TempData = Functions.GetFeature(0, Define.MouseDevice, 9);

                            EEPROM.EEPROMAddress.ProfileName[x - 1] = TempData[2];
                            // Profile2Name receives the same bytes as the shared ProfileName at
                            // each step.
                            EEPROM.EEPROMAddress.Profile2Name[x - 1] = TempData[2];
                        }

                        // 0x150 is 336, so the 70 reads below cover addresses 336 to 405.
                        Address = 0x150;

                        // The cache gets ProfileData's length, so the cached branch below copies
                        // over every ProfileData entry, including those past index 69.
                        EEPROM.EEPROMAddress.Profile2Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];

                        for (var x = 0; x < 70; x++)
                        {
                            // The last read addresses 405, sent as low byte 149 and high byte 1.
                            Functions.SetFeature(new byte[] { 0, 0xDF, Convert.ToByte((Address + x) % 256), 0x00, Convert.ToByte((Address + x) / 256) }, Define.MouseDevice, 9);
                            TempData = Functions.GetFeature(0, Define.MouseDevice, 9);

                            EEPROM.EEPROMAddress.ProfileData[x] = TempData[2];
                            EEPROM.EEPROMAddress.Profile2Data[x] = TempData[2];
                        }
                    }
                    else
                    {
                        // Cached path for the second profile: data and name are copied in full,
                        // with no device traffic and no change to PL or P2L.
                        for (var X = 0; EEPROM.EEPROMAddress.Profile2Data.Length > X; X++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[X] = EEPROM.EEPROMAddress.Profile2Data[X];
                        }
                        for (var X = 0; EEPROM.EEPROMAddress.Profile2Name.Length > X; X++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[X] = EEPROM.EEPROMAddress.Profile2Name[X];
                        }
                    }
                    break;
                case 2:
                    // Third profile, with the same sequence and its own addresses and caches.
                    if (EEPROM.EEPROMAddress.Profile3Data == null)
                    {
                        // Same sequence, with the header at 15232 and data from 0x1A0.
                        var Address = 15232;

                        // 15232 is 0x3B80, sent as low byte 128 and high byte 59.
                        Functions.SetFeature(new byte[] { 0, 0xDF, Convert.ToByte(Address % 256), 0x00, Convert.ToByte(Address / 256) }, Define.MouseDevice, 9);
                        var Data = Functions.GetFeature(0, Define.MouseDevice, 9);

                        // P3L and PL both take the header byte read just above.
                        EEPROM.EEPROMAddress.P3L = Data[2];
                        EEPROM.EEPROMAddress.PL = Data[2];

                        var TempData = new byte[9];

                        for (var x = 1; x < 47; x++)
                        {
                            // Name addresses run from 15233 to 15278, whose low bytes are 129 to
                            // 174 under high byte 59.
                            Functions.SetFeature(new byte[] { 0, 0xDF, Convert.ToByte((Address + x) % 256), 0x00, Convert.ToByte((Address + x) / 256) }, Define.MouseDevice, 9);
                            TempData = Functions.GetFeature(0, Define.MouseDevice, 9);

                            EEPROM.EEPROMAddress.ProfileName[x - 1] = TempData[2];
                            EEPROM.EEPROMAddress.Profile3Name[x - 1] = TempData[2];
                        }

                        // 0x1A0 is 416. The reads cover 416 to 485, sent with high byte 1 and low
                        // bytes 160 to 229.
                        Address = 0x1A0;

                        EEPROM.EEPROMAddress.Profile3Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];

                        for (var x = 0; x < 70; x++)
                        {
                            Functions.SetFeature(new byte[] { 0, 0xDF, Convert.ToByte((Address + x) % 256), 0x00, Convert.ToByte((Address + x) / 256) }, Define.MouseDevice, 9);
                            TempData = Functions.GetFeature(0, Define.MouseDevice, 9);

                            EEPROM.EEPROMAddress.ProfileData[x] = TempData[2];
                            EEPROM.EEPROMAddress.Profile3Data[x] = TempData[2];
                        }
                    }
                    else
                    {
                        // Cached path for the third profile, copying data first and then the name.
                        for (var X = 0; EEPROM.EEPROMAddress.Profile3Data.Length > X; X++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[X] = EEPROM.EEPROMAddress.Profile3Data[X];
                        }
                        for (var X = 0; EEPROM.EEPROMAddress.Profile3Name.Length > X; X++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[X] = EEPROM.EEPROMAddress.Profile3Name[X];
                        }
                    }
                    break;
                case 3:
                    // Fourth profile, with the same sequence and its own addresses and caches.
                    if (EEPROM.EEPROMAddress.Profile4Data == null)
                    {
                        // Same sequence, with the header at 15296 and data from 0x200.
                        var Address = 15296;

                        // 15296 is 0x3BC0, sent as low byte 192 and high byte 59.
                        Functions.SetFeature(new byte[] { 0, 0xDF, Convert.ToByte(Address % 256), 0x00, Convert.ToByte(Address / 256) }, Define.MouseDevice, 9);
                        var Data = Functions.GetFeature(0, Define.MouseDevice, 9);

                        EEPROM.EEPROMAddress.P4L = Data[2];
                        EEPROM.EEPROMAddress.PL = Data[2];

                        var TempData = new byte[9];

                        for (var x = 1; x < 47; x++)
                        {
                            // The last name address, 15342, is sent as low byte 238 and high byte
                            // 59, still below 15360, where the fifth header starts.
                            Functions.SetFeature(new byte[] { 0, 0xDF, Convert.ToByte((Address + x) % 256), 0x00, Convert.ToByte((Address + x) / 256) }, Define.MouseDevice, 9);
                            TempData = Functions.GetFeature(0, Define.MouseDevice, 9);

                            EEPROM.EEPROMAddress.ProfileName[x - 1] = TempData[2];
                            EEPROM.EEPROMAddress.Profile4Name[x - 1] = TempData[2];
                        }

                        // 0x200 is 512. The 70 reads cover 512 to 581, and the high byte is 2 for
                        // all of them.
                        Address = 0x200;

                        EEPROM.EEPROMAddress.Profile4Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];

                        for (var x = 0; x < 70; x++)
                        {
                            // For x = 69 the address 581 is sent as low byte 69 and high byte 2.
                            Functions.SetFeature(new byte[] { 0, 0xDF, Convert.ToByte((Address + x) % 256), 0x00, Convert.ToByte((Address + x) / 256) }, Define.MouseDevice, 9);
                            TempData = Functions.GetFeature(0, Define.MouseDevice, 9);

                            EEPROM.EEPROMAddress.ProfileData[x] = TempData[2];
                            EEPROM.EEPROMAddress.Profile4Data[x] = TempData[2];
                        }
                    }
                    else
                    {
                        // Cached path for the fourth profile, copying data first and then the
                        // name.
                        for (var X = 0; EEPROM.EEPROMAddress.Profile4Data.Length > X; X++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[X] = EEPROM.EEPROMAddress.Profile4Data[X];
                        }
                        for (var X = 0; EEPROM.EEPROMAddress.Profile4Name.Length > X; X++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[X] = EEPROM.EEPROMAddress.Profile4Name[X];
                        }
                    }
                    break;
                case 4:
                    // Fifth profile, with the same sequence and its own addresses and caches.
                    if (EEPROM.EEPROMAddress.Profile5Data == null)
                    {
                        // Same sequence, with the header at 15360 and data from 0x250.
                        var Address = 15360;

                        // 15360 is 0x3C00, the only header whose high byte is 60; its low byte is
                        // 0.
                        Functions.SetFeature(new byte[] { 0, 0xDF, Convert.ToByte(Address % 256), 0x00, Convert.ToByte(Address / 256) }, Define.MouseDevice, 9);
                        var Data = Functions.GetFeature(0, Define.MouseDevice, 9);

                        EEPROM.EEPROMAddress.P5L = Data[2];
                        EEPROM.EEPROMAddress.PL = Data[2];

                        var TempData = new byte[9];

                        for (var x = 1; x < 47; x++)
                        {
                            // Name addresses 15361 to 15406 give low bytes 1 to 46 under high byte
                            // 60.
                            Functions.SetFeature(new byte[] { 0, 0xDF, Convert.ToByte((Address + x) % 256), 0x00, Convert.ToByte((Address + x) / 256) }, Define.MouseDevice, 9);
                            TempData = Functions.GetFeature(0, Define.MouseDevice, 9);

                            EEPROM.EEPROMAddress.ProfileName[x - 1] = TempData[2];
                            EEPROM.EEPROMAddress.Profile5Name[x - 1] = TempData[2];
                        }

                        // 0x250 is 592, so the reads cover 592 to 661.
                        Address = 0x250;

                        EEPROM.EEPROMAddress.Profile5Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];

                        for (var x = 0; x < 70; x++)
                        {
                            // For x = 69 the address 661 is sent as low byte 149 and high byte 2.
                            Functions.SetFeature(new byte[] { 0, 0xDF, Convert.ToByte((Address + x) % 256), 0x00, Convert.ToByte((Address + x) / 256) }, Define.MouseDevice, 9);
                            TempData = Functions.GetFeature(0, Define.MouseDevice, 9);

                            EEPROM.EEPROMAddress.ProfileData[x] = TempData[2];
                            EEPROM.EEPROMAddress.Profile5Data[x] = TempData[2];
                        }
                    }
                    else
                    {
                        // Cached path for the fifth profile, copying data first and then the name.
                        for (var X = 0; EEPROM.EEPROMAddress.Profile5Data.Length > X; X++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[X] = EEPROM.EEPROMAddress.Profile5Data[X];
                        }
                        for (var X = 0; EEPROM.EEPROMAddress.Profile5Name.Length > X; X++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[X] = EEPROM.EEPROMAddress.Profile5Name[X];
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Rebuilds MAssign from every .mac file below MacroFolder. Directory.GetFiles throws
        /// DirectoryNotFoundException if the folder does not exist. Each item's text is the path
        /// relative to MacroFolder without the extension, passed through SmallerString with 28; the
        /// ToolTip keeps the unshortened relative name.
        /// </summary>
        private void ListMacro()
        {
            // If an item was selected, clearing raises MAssign's SelectionChanged with index -1,
            // which its handler ignores.
            MAssign.Items.Clear();

            // The returned paths are full paths that begin with MacroFolder, which is what lets
            // Replace strip the prefix below. Their order is not guaranteed, so an item's index
            // can differ between calls; switchProfile finds the stored macro by its name, not by
            // its index.
            var MacroFile = Directory.GetFiles(MacroFolder, "*.mac", SearchOption.AllDirectories);

            // One ComboBoxItem is built per file, in the order GetFiles returned the paths.
            // Content and ToolTip are computed separately from the same path.
            for (var X = 0; MacroFile.Length > X; X++)
            {
                // "\\\\" in a regular string literal is two backslashes, so doubled separators
                // collapse to one before the folder prefix is removed. Replace(".mac", "") removes
                // every occurrence in the name, not only the suffix.
                var temp = new ComboBoxItem
                {
                    VerticalAlignment = VerticalAlignment.Stretch,
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    Width = 210,
                    Height = 25,
                    MaxWidth = 210,
                    MinHeight = 25,
                    Style = (Style)TryFindResource("TtComboBoxItemII"),
                    FontSize = 14,
                    Content = Functions.SmallerString(MacroFile[X].Replace("\\\\", @"\").Replace(MacroFolder, "")
                        .Replace(".mac", ""), 28),
                    ToolTip = MacroFile[X].Replace("\\\\", @"\").Replace(MacroFolder, "").Replace(".mac", "")
                };
                MAssign.Items.Add(temp);
                // Clearing the local variable does not affect the item; the Items collection keeps
                // its own reference to it.
                temp = null;
            }
        }

        /// <summary>
        /// Sets the controls to match the stored type byte. Every SelectedIndex assignment here
        /// raises the same SelectionChanged handlers a user choice would, and those handlers
        /// rewrite BProfileData, so the order of the assignments below matters.
        /// </summary>
        private void switchProfile()
        {
            // Clearing every selector first makes the later assignments raise SelectionChanged
            // even when the same index was selected before, as when initData runs again after a
            // reload. Index -1 matches no case in the handlers and writes no profile bytes.
            Function.SelectedIndex = -1;
            // Resetting SenFunction and SingleKeyFunction as well lets their handlers run again
            // when switchProfile picks the same item as on the previous load.
            SenFunction.SelectedIndex = -1;
            SingleKeyFunction.SelectedIndex = -1;
            // CL1 shows a key name only for keyboard assignments, so clearing it leaves it blank
            // for every other type.
            CL1.Content = "";
            // An empty AL1 is what MRB_Checked reads as no captured key, so keyboard mode starts
            // with Apply and OK disabled.
            AL1.Text = "";

            // Type values in the handlers' terms: 0 wheel, 1 mouse button, 2 keyboard key, 3 media
            // code, 4 Double Click, 6 macro, 9 Level up, 10 Level down, 11 Rotate [+], 12 Rotate
            // [-], 13 Profile Cycle, 15 Launch, 16 Temporary.
            switch (BProfileData[14 + ButtonNum])
            {
                // Type 0 is the wheel; only Scroll Up and Scroll Down use it.
                case 0:
                    // Type 0: parameter 0 selects Scroll Up (index 6) and 1 selects Scroll Down
                    // (index 7). These are the values the handler writes for those items.
                    switch (BProfileData[25 + 4 * ButtonNum])
                    {
                        case 0:
                            // Selecting index 6 raises SingleKeyFunction_SelectionChanged, which
                            // writes the same five bytes back (type 0, parameter 0) and enables
                            // Apply and OK.
                            SingleKeyFunction.SelectedIndex = 6;
                            break;
                        case 1:
                            // Index 7 writes type 0 with parameter 1 back. Any other parameter
                            // value selects nothing, and SingleKeyFunction stays at -1.
                            SingleKeyFunction.SelectedIndex = 7;
                            break;
                    }
                    // Checked is raised only when MRB goes from unchecked to checked. If it was
                    // already checked, MRB_Checked does not run and the Apply and OK states set
                    // earlier stay as they are.
                    MRB.IsChecked = true;
                    // Function index 2 (Single Key) only shows panels and picks a radio button; it
                    // writes no bytes.
                    Function.SelectedIndex = 2;

                    // These match the visibilities ComboBox case 2 has just set for index 2.
                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    break;
                // Type 1 is a mouse button; byte 25 holds a single button bit.
                case 1:
                    switch (BProfileData[25 + 4 * ButtonNum])
                    {
                        // Mouse-button bits: 0x01 Click, 0x02 Right Button, 0x04 Scroll Button,
                        // 0x08 Backward, 0x10 Forward. Index 3 (Double Click) is type 4, not a bit
                        // here. 0x03 selects nothing.
                        case 0x01:
                            // Byte 25 = 1 selects Click, whose handler branch writes 1 again along
                            // with zeros in bytes 26 to 28.
                            SingleKeyFunction.SelectedIndex = 0;
                            break;
                        case 0x02:
                            SingleKeyFunction.SelectedIndex = 1;
                            break;
                        case 0x04:
                            SingleKeyFunction.SelectedIndex = 2;
                            break;
                        case 0x08:
                            // 0x08 selects index 4 and 0x10 index 5; index 3 is skipped here
                            // because Double Click has a type of its own.
                            SingleKeyFunction.SelectedIndex = 4;
                            break;
                        case 0x10:
                            SingleKeyFunction.SelectedIndex = 5;
                            break;
                        // With 0x03 SingleKeyFunction stays at -1, so if MRB becomes checked
                        // below, MRB_Checked disables Apply and OK. Any byte value not listed ends
                        // the same way.
                        case 0x03:
                            break;
                    }
                    // Here the selection is made before the radio button is checked, so
                    // MRB_Checked, if it runs, already sees it. In the Double Click case below the
                    // order is the other way round.
                    MRB.IsChecked = true;
                    Function.SelectedIndex = 2;

                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    break;
                // Type 2 is a keyboard key: byte 25 holds modifier bits and byte 26 the key code.
                case 2:
                    // Checking KRB raises MRB_Checked. AL1 was cleared above, so that handler
                    // disables Apply and OK.
                    KRB.IsChecked = true;
                    // With KRB already checked, ComboBox case 2 leaves the radio buttons alone and
                    // only sets the four panels.
                    Function.SelectedIndex = 2;

                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;

                    // Predefined keyboard entries are matched before the generic key display. The
                    // codes are decimal here and hex in the handler: 79 to 82 are 0x4F to 0x52
                    // (the four arrows), 62 is 0x3E (refresh), 74 is 0x4A (Home, with byte 25 = 4)
                    // and 43 is 0x2B (Alt-Tab, with 4). The arrow and refresh checks ignore byte
                    // 25.
                    if (BProfileData[26 + 4 * ButtonNum] == 79)
                    {
                        // KRB was checked at the top of this case, so this repeat raises no
                        // Checked event and only confirms the mode.
                        KRB.IsChecked = true;
                        // Setting SingleKeyFunction2 raises the shared handler, which writes that
                        // entry's type and parameters back into the working copy.
                        SingleKeyFunction2.SelectedIndex = 0;
                    }
                    else if (BProfileData[26 + 4 * ButtonNum] == 80)
                    {
                        KRB.IsChecked = true;
                        // SingleKeyFunction2 is not reset at the top of switchProfile. On a reload
                        // that finds the same entry the index does not change, no handler runs,
                        // and the stored bytes, which already match that entry, stay as they are.
                        SingleKeyFunction2.SelectedIndex = 1;
                    }
                    else if (BProfileData[26 + 4 * ButtonNum] == 81)
                    {
                        KRB.IsChecked = true;
                        // 81 (0x51) selects index 2 and 82 (0x52) index 3, whatever byte 25 holds.
                        SingleKeyFunction2.SelectedIndex = 2;
                    }
                    else if (BProfileData[26 + 4 * ButtonNum] == 82)
                    {
                        KRB.IsChecked = true;
                        SingleKeyFunction2.SelectedIndex = 3;
                    }
                    else if (BProfileData[26 + 4 * ButtonNum] == 62)
                    {
                        KRB.IsChecked = true;
                        // Byte 26 = 62 selects index 5. It is tested before the pairs below, so
                        // byte 25 is never looked at for it.
                        SingleKeyFunction2.SelectedIndex = 5;
                    }
                    else if (BProfileData[26 + 4 * ButtonNum] == 74 && BProfileData[25 + 4 * ButtonNum] == 4)
                    {
                        KRB.IsChecked = true;
                        // 74 with modifier 4 selects index 4; 74 with any other modifier falls
                        // through to the generic key display below.
                        SingleKeyFunction2.SelectedIndex = 4;
                    }
                    else if (BProfileData[26 + 4 * ButtonNum] == 6 && BProfileData[25 + 4 * ButtonNum] == 1)
                    {
                        KRB.IsChecked = true;
                        // Byte 26 = 6 with byte 25 = 1 selects index 6, the pair the handler
                        // writes for Copy.
                        SingleKeyFunction2.SelectedIndex = 6;
                    }
                    else if (BProfileData[26 + 4 * ButtonNum] == 25 && BProfileData[25 + 4 * ButtonNum] == 1)
                    {
                        KRB.IsChecked = true;
                        // 25 with modifier 1 selects index 7, the pair written for Paste.
                        SingleKeyFunction2.SelectedIndex = 7;
                    }
                    else if (BProfileData[26 + 4 * ButtonNum] == 43 && BProfileData[25 + 4 * ButtonNum] == 4)
                    {
                        KRB.IsChecked = true;
                        // 43 with modifier 4 selects index 8, the pair written for Alt-Tab.
                        SingleKeyFunction2.SelectedIndex = 8;
                    }
                    else if (BProfileData[26 + 4 * ButtonNum] == 7 && BProfileData[25 + 4 * ButtonNum] == 8)
                    {
                        KRB.IsChecked = true;
                        // 7 with modifier 8 selects index 9, the pair written for Show Desktop.
                        SingleKeyFunction2.SelectedIndex = 9;
                    }
                    else
                        switch (BProfileData[25 + 4 * ButtonNum])
                        {
                            case 0x00:
                                // With no modifier, the key code in byte 26 is looked up and
                                // element 0 of the result is shown in CL1. AL1 stays empty, so if
                                // KRB's Checked event ran above, MRB_Checked has already disabled
                                // Apply and OK.
                                var Key = MainPage.Macro.GetKeyData(BProfileData[26 + 4 * ButtonNum]);

                                CL1.Content = Key[0];
                                break;

                            case 0x01:
                                // A lone modifier bit is shown through code 0x70 plus the bit's
                                // position: 0x01 gives 0x70, 0x10 gives 0x74 and 0x80 gives 0x77.
                                var Key1 = MainPage.Macro.GetKeyData(0x70);

                                CL1.Content = Key1[0];
                                break;

                            case 0x02:
                                // 0x02, the L-Shift bit from WndProc, maps to 0x71.
                                var Key2 = MainPage.Macro.GetKeyData(0x71);

                                CL1.Content = Key2[0];
                                break;

                            case 0x04:
                                var Key3 = MainPage.Macro.GetKeyData(0x72);

                                CL1.Content = Key3[0];
                                break;

                            case 0x08:
                                var Key4 = MainPage.Macro.GetKeyData(0x73);

                                CL1.Content = Key4[0];
                                break;

                            case 0x10:
                                // 0x10, the R-Ctrl bit, maps to 0x74.
                                var Key5 = MainPage.Macro.GetKeyData(0x74);

                                CL1.Content = Key5[0];
                                break;

                            case 0x20:
                                var Key6 = MainPage.Macro.GetKeyData(0x75);

                                CL1.Content = Key6[0];
                                break;

                            case 0x40:
                                var Key7 = MainPage.Macro.GetKeyData(0x76);

                                CL1.Content = Key7[0];
                                break;

                            case 0x80:
                                var Key8 = MainPage.Macro.GetKeyData(0x77);

                                CL1.Content = Key8[0];
                                break;
                        }
                    // A byte 25 holding more than one bit, such as 0x03, matches no case and CL1
                    // stays blank.
                    break;
                // Type 3 is a media code, with the code in byte 25 and a selector in byte 26.
                case 3:
                    // Media codes are matched on byte 26 first, then byte 25, using the pairs the
                    // handler writes: (0xEA, 0) Volume Down, (0xE9, 0) Volume Up, (0xB5, 0) Next
                    // Track, (0xB6, 0) Prev Track, (0xCD, 0) Play/Pause, (0x83, 1) Media Player,
                    // (0x23, 2) Web Browser.
                    switch (BProfileData[26 + 4 * ButtonNum])
                    {
                        case 0:
                            switch (BProfileData[25 + 4 * ButtonNum])
                            {
                                case 0xEA:
                                    // 0xEA selects index 9 and 0xE9 index 8; the handler writes
                                    // the same values back as 234 and 233.
                                    SingleKeyFunction.SelectedIndex = 9;
                                    break;
                                case 0xE9:
                                    SingleKeyFunction.SelectedIndex = 8;
                                    break;
                                case 0xB5:
                                    // 0xB5 and 0xB6 select indexes 13 and 14, and 0xCD selects
                                    // index 12.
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
                        case 1:
                            // Byte 26 = 1 counts only together with byte 25 = 0x83; any other byte
                            // 25 leaves SingleKeyFunction at -1.
                            if (BProfileData[25 + 4 * ButtonNum] == 0x83)
                                SingleKeyFunction.SelectedIndex = 11;
                            break;
                        case 2:
                            // Byte 26 = 2 counts only together with byte 25 = 0x23.
                            if (BProfileData[25 + 4 * ButtonNum] == 0x23)
                                SingleKeyFunction.SelectedIndex = 10;
                            break;
                    }
                    // MRB is checked after the selection, so MRB_Checked, if it runs, enables
                    // Apply and OK only when one of the media pairs matched.
                    MRB.IsChecked = true;
                    Function.SelectedIndex = 2;

                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    break;
                case 4:
                    // Type 4 is Double Click, index 3. Its handler rewrites the parameters as 1,
                    // 2, 0x10, 0x10.
                    MRB.IsChecked = true;
                    Function.SelectedIndex = 2;
                    // The radio button was checked before this selection. If MRB changed state,
                    // MRB_Checked saw index -1 and disabled Apply and OK; this selection's handler
                    // then enables them again.
                    SingleKeyFunction.SelectedIndex = 3;

                    SingleKey.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    break;
                // Type 6 is a macro. The macro name and its repeat code come from
                // Functions.V2GetMacro for the current profile and button, not from the profile
                // bytes, which hold only the type here.
                case 6:
                    // This must come before the name lookup below. Function index 1 runs
                    // ComboBox_SelectionChanged, which calls ListMacro to fill MAssign and
                    // rewrites the type byte as 6 with zero parameters.
                    Function.SelectedIndex = 1;
                    // Cursor is this window's own property, so only this window shows the wait
                    // cursor during the lookup; setting it to null at the end returns it to the
                    // inherited cursor.
                    Cursor = Cursors.Wait;
                    // Element 0 is compared with the listed macro names, and element 1 is parsed
                    // as the repeat code.
                    var getMacroApp = Functions.V2GetMacro(Define.NowProfile, ButtonNum);

                    // Content holds the SmallerString form of each name, so a name is found only
                    // if V2GetMacro returns it in that same form. With no match MAssign stays at
                    // -1, and WriteMacro later refuses to write.
                    for (var x = 0; MAssign.Items.Count > x; x++)
                        if (((ComboBoxItem)MAssign.Items[x]).Content.ToString() == getMacroApp[0])
                        {
                            // Selecting the item raises MAssign_SelectionChanged, which reads the
                            // file into MacroData and resets MRepeat to -1 before the repeat mode
                            // is chosen below.
                            MAssign.SelectedIndex = x;
                            break;
                        }

                    try
                    {
                        // Repeat codes match MRepeat_SelectionChanged: 5 Once, 12 Repeat Count, 7
                        // Repeat While Pressed, 4 Toggle; any other number falls back to Once. A
                        // non-numeric string throws FormatException, which is caught and leaves
                        // the repeat unselected. During construction IsActive is false, so
                        // selecting Repeat Count here opens no count dialog and MacroData keeps
                        // the file's first two bytes.
                        switch (Convert.ToInt32(getMacroApp[1]))
                        {
                            case 4:
                                // Toggle, repeat code 4.
                                MRepeat.SelectedIndex = 3;
                                break;
                            case 5:
                                // Once (code 5) and the fallback for unknown codes both pick index
                                // 0, whose handler sets MacroData[0] to 5 and MacroData[1] to 0.
                                MRepeat.SelectedIndex = 0;
                                break;
                            case 7:
                                MRepeat.SelectedIndex = 2;
                                break;
                            case 12:
                                // Index 1 is Repeat Count. switchProfile also runs from WndProc
                                // and after LevelSetting closes, when this window may be active;
                                // in that case this selection opens the count dialog.
                                MRepeat.SelectedIndex = 1;
                                break;
                            default:
                                MRepeat.SelectedIndex = 0;
                                break;
                        }
                    }
                    catch (SystemException)
                    {
                    }
                    Cursor = null;
                    break;
                case 9:
                    // Function index 3 runs ComboBox case 3, which picks a SenFunction index from
                    // the type byte. The assignment that follows sets the final selection, and if
                    // it changes the index, its handler writes the type byte again.
                    Function.SelectedIndex = 3;
                    // ComboBox case 3 has already chosen index 1 for type 9, so this assignment
                    // changes nothing and raises no event.
                    SenFunction.SelectedIndex = 1;

                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Visible;
                    break;
                case 10:
                    // Type 10: ComboBox case 3 maps 10 to index 2, so the assignment below also
                    // repeats an index already selected.
                    Function.SelectedIndex = 3;
                    SenFunction.SelectedIndex = 2;

                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Visible;
                    break;
                case 11:
                    Function.SelectedIndex = 3;
                    // ComboBox case 3 maps type 11 to index 4, so this assignment moves the
                    // selection from 4 to 3 and the handler runs a second time, for index 3's
                    // item.
                    SenFunction.SelectedIndex = 3;

                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Visible;
                    break;
                case 12:
                    Function.SelectedIndex = 3;
                    // Type 12 is not in ComboBox case 3's list, so that handler first selects
                    // index 0 and runs the Temporary branch, which writes type 16. This assignment
                    // then moves to index 4, and that item's branch writes the five bytes again.
                    SenFunction.SelectedIndex = 4;

                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Visible;
                    break;
                // Type 16 shows Temporary. The Temporary branch of the handler reads bytes 25 and
                // 26 to choose between the combined and the separate sliders.
                case 16:
                    Function.SelectedIndex = 3;
                    // ComboBox case 3 has already selected index 0 for type 16, so this line
                    // raises nothing.
                    SenFunction.SelectedIndex = 0;

                    SenGrid.Visibility = Visibility.Visible;
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    break;
                // Types 13, 14 and 15 go through ComboBox cases 5, 6 and 4, which clear the four
                // parameter bytes.
                case 13:
                    // Types 13, 14 and 15 set no panel visibility here; the ComboBox cases they
                    // select hide or show the panels themselves.
                    Function.SelectedIndex = 5;
                    break;
                case 14:
                    Function.SelectedIndex = 6;
                    break;
                case 15:
                    Function.SelectedIndex = 4;
                    break;
                // Type 21 leaves Function unselected and writes nothing.
                case 21:
                    // Function stays at -1 from the top of the method, and the panels keep
                    // whatever visibility they had before.
                    break;
                // Any other type shows Disable, and ComboBox case 7 then sets the working type
                // byte to 255 and zeroes the parameters.
                default:
                    // Index 7's handler overwrites an unrecognised stored type with 255, so the
                    // working copy then differs from the baseline and Apply or OK will send that
                    // change.
                    Function.SelectedIndex = 7;
                    break;
            }

            // Read last, after every selection side effect. Cancel writes this pair back.
            LaunchApp = Functions.BLACKV2RunApp(Define.NowProfile, ButtonNum, false);
        }

        /// <summary>
        /// Replaces both the working copy and the Apply baseline with copies of Data, then rebuilds
        /// the controls. New arrays are allocated before copying, so passing BProfileData itself
        /// still copies its old contents.
        /// </summary>
        private void initData(byte[] Data)
        {
            // Both arrays take Data's length, so a reload with an array of another length resizes
            // them.
            BProfileData = new byte[Data.Length];
            BProfileRawData = new byte[Data.Length];

            for (var x = 0; Data.Length > x; x++)
            {
                // Both copies start equal, so Apply has nothing to send until a handler changes
                // BProfileData; the handlers raised by switchProfile below can already do so.
                BProfileData[x] = Data[x];
                BProfileRawData[x] = Data[x];
            }

            // Buttons 7 and 8 lose Profile Cycle, Profile Switch, Repeat While Pressed and Toggle.
            // Collapsed items keep their positions in the list, so every index-based switch still
            // lines up.
            if (ButtonNum == 7 || ButtonNum == 8)
            {
                // Nothing in this class makes these items visible again, so for buttons 7 and 8
                // they stay collapsed through later reloads.
                FS6.Visibility = Visibility.Collapsed;
                FS8.Visibility = Visibility.Collapsed;
                M3.Visibility = Visibility.Collapsed;
                M4.Visibility = Visibility.Collapsed;
            }

            // The selections made above raise handlers that enable Apply and OK. On first display,
            // Window_Loaded disables them again.
            switchProfile();
        }

        /// <summary>
        ///     WM_INPUT
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Messages with number 0xFF and wParam 0x1A4 or 0x2A4 are handled here and return
            // early. The same message number carries raw input for every other wParam.
            if (Msg == 0xFF)
            {
                var X = String.Format("{0:X8}", (int)lParam);

                // wParam is cast to int to pick which of the two forwarded message kinds this is.
                switch ((int)wParam)
                {
                    case 0x1A4:
                        // Reloads from EEPROM.EEPROMAddress.ProfileData, which replaces both the
                        // working copy and the Apply baseline and so discards edits not yet
                        // applied.
                        initData(EEPROM.EEPROMAddress.ProfileData);

                        // PostMessage forwards the same wParam and lParam asynchronously, and only
                        // to the first owned window.
                        if (OwnedWindows.Count > 0)
                            NativeMethods.PostMessage(
                                new WindowInteropHelper(OwnedWindows[0]).Handle, 0xFF, wParam, lParam);
                        // handled stays false, so the message continues to the window's normal
                        // handling after the hook; only the hook's return value is zero.
                        return IntPtr.Zero;

                    // 0x2A4 is only forwarded; this window's data is left as it is.
                    case 0x2A4:
                        if (OwnedWindows.Count > 0)
                            NativeMethods.PostMessage(
                                new WindowInteropHelper(OwnedWindows[0]).Handle, 0xFF, wParam, lParam);
                        return IntPtr.Zero;
                }
            }

            if (Msg == 0x00FF) //WM_INPUT
            {
                // Data[0][2] is passed below as the device handle for GetRawInputDeviceInfo, and
                // Data[0][1] is the value compared with 1 before any key is read.
                var Data = Functions.GetRawData(lParam);
                // pcbSize must be 0 for the first call, which passes a null buffer and gets the
                // needed size back.
                uint pcbSize = 0;
                // Two-call pattern: the first call with a null buffer returns the needed size in
                // pcbSize, and the second fills a buffer of that size. 0x20000007 is
                // RIDI_DEVICENAME. The buffer is freed as soon as it has been copied into a
                // managed string.
                RawHIDInput.GetRawInputDeviceInfo((IntPtr)Data[0][2], 0x20000007, IntPtr.Zero, ref pcbSize);
                // For RIDI_DEVICENAME the size is counted in characters, and with the ANSI entry
                // point one character is one byte, so pcbSize can go straight to AllocHGlobal.
                var pData = Marshal.AllocHGlobal((int)pcbSize);
                RawHIDInput.GetRawInputDeviceInfo((IntPtr)Data[0][2], 0x20000007, pData, ref pcbSize);
                var deviceName = Marshal.PtrToStringAnsi(pData);
                Marshal.FreeHGlobal(pData);
                deviceName.ToUpper();

                // Only events whose second field is 1 are considered, and only while the Keyboard
                // radio button is checked.
                if (Convert.ToInt32(Data[0][1]) == 1)
                {
                    // In mouse mode the event is dropped here, so raw input changes nothing unless
                    // the Keyboard radio button is checked.
                    if (KRB.IsChecked.Value)
                    {
                        // initKeyDatax is called before every RecordMacro call in this handler.
                        MainPage.Macro.initKeyDatax();
                        // RecordMacro receives the same window handle, message and parameters that
                        // the hook received.
                        KeyData = MainPage.Macro.RecordMacro(hwnd, Msg, wParam, lParam);

                        // Events whose Action differs from Language.S75 leave the assignment
                        // unchanged.
                        if (MainPage.Language.S75 == KeyData.Action)
                        {
                            // A non-empty AL1 is what MRB_Checked later reads as a captured key.
                            AL1.Text = KeyData.Button;

                            // A modifier is stored as a single bit in byte 25, with byte 26 zero.
                            // Left Ctrl, Shift, Alt and Win are 1, 2, 4 and 8; the right-hand ones
                            // are 0x10, 0x20, 0x40 and 0x80. switchProfile shows them back as
                            // codes 0x70 to 0x77.
                            if (KeyData.Button == "L-Ctrl")
                            {
                                // Each branch writes all five bytes: type 2, the modifier bit in
                                // byte 25, and zeros in bytes 26 to 28, so a key captured earlier
                                // leaves nothing behind.
                                BProfileData[14 + ButtonNum] = 0x2;
                                BProfileData[25 + 4 * ButtonNum] = 1;
                                BProfileData[26 + 4 * ButtonNum] = 0;
                                BProfileData[27 + 4 * ButtonNum] = 0;
                                BProfileData[28 + 4 * ButtonNum] = 0;
                            }
                            else if (KeyData.Button == "L-Shift")
                            {
                                // L-Shift is bit 0x02.
                                BProfileData[14 + ButtonNum] = 0x2;
                                BProfileData[25 + 4 * ButtonNum] = 2;
                                BProfileData[26 + 4 * ButtonNum] = 0;
                                BProfileData[27 + 4 * ButtonNum] = 0;
                                BProfileData[28 + 4 * ButtonNum] = 0;
                            }
                            else if (KeyData.Button == "L-Alt")
                            {
                                BProfileData[14 + ButtonNum] = 0x2;
                                BProfileData[25 + 4 * ButtonNum] = 4;
                                BProfileData[26 + 4 * ButtonNum] = 0;
                                BProfileData[27 + 4 * ButtonNum] = 0;
                                BProfileData[28 + 4 * ButtonNum] = 0;
                            }
                            else if (KeyData.Button == "L-Win")
                            {
                                BProfileData[14 + ButtonNum] = 0x2;
                                BProfileData[25 + 4 * ButtonNum] = 8;
                                BProfileData[26 + 4 * ButtonNum] = 0;
                                BProfileData[27 + 4 * ButtonNum] = 0;
                                BProfileData[28 + 4 * ButtonNum] = 0;
                            }
                            else if (KeyData.Button == "R-Ctrl")
                            {
                                // The right-hand modifiers use the high half of byte 25, so L-Ctrl
                                // (0x01) and R-Ctrl (0x10) differ only in which half carries the
                                // bit.
                                BProfileData[14 + ButtonNum] = 0x2;
                                BProfileData[25 + 4 * ButtonNum] = 0x10;
                                BProfileData[26 + 4 * ButtonNum] = 0;
                                BProfileData[27 + 4 * ButtonNum] = 0;
                                BProfileData[28 + 4 * ButtonNum] = 0;
                            }
                            else if (KeyData.Button == "R-Shift")
                            {
                                BProfileData[14 + ButtonNum] = 0x2;
                                BProfileData[25 + 4 * ButtonNum] = 0x20;
                                BProfileData[26 + 4 * ButtonNum] = 0;
                                BProfileData[27 + 4 * ButtonNum] = 0;
                                BProfileData[28 + 4 * ButtonNum] = 0;
                            }
                            else if (KeyData.Button == "R-Alt")
                            {
                                BProfileData[14 + ButtonNum] = 0x2;
                                BProfileData[25 + 4 * ButtonNum] = 0x40;
                                BProfileData[26 + 4 * ButtonNum] = 0;
                                BProfileData[27 + 4 * ButtonNum] = 0;
                                BProfileData[28 + 4 * ButtonNum] = 0;
                            }
                            else if (KeyData.Button == "R-Win")
                            {
                                BProfileData[14 + ButtonNum] = 0x2;
                                BProfileData[25 + 4 * ButtonNum] = 0x80;
                                BProfileData[26 + 4 * ButtonNum] = 0;
                                BProfileData[27 + 4 * ButtonNum] = 0;
                                BProfileData[28 + 4 * ButtonNum] = 0;
                            }
                            else
                            {
                                // Any other key gets no modifier bit, and the code from
                                // GetKeyScanCode goes into byte 26.
                                BProfileData[14 + ButtonNum] = 0x2;
                                BProfileData[25 + 4 * ButtonNum] = 0;
                                // The code from GetKeyScanCode is the one switchProfile later
                                // hands to GetKeyData to show the key's name in CL1.
                                BProfileData[26 + 4 * ButtonNum] = MainPage.Macro.GetKeyScanCode(KeyData.Button, KeyData.Action);
                                BProfileData[27 + 4 * ButtonNum] = 0;
                                BProfileData[28 + 4 * ButtonNum] = 0;
                            }
                            // Apply and OK are enabled directly here, without going through
                            // MRB_Checked.
                            ApplyB.IsEnabled = true;
                            OKB.IsEnabled = true;
                        }
                    }
                }
            }

            // Every message other than 0xFF, and every 0xFF message that was not forwarded above,
            // returns zero with handled left false.
            return IntPtr.Zero;
        }

        /// <summary>
        /// Closes child dialogs that may still be open. The fields keep referring to a window after
        /// its dialog has returned, and any exception from closing is ignored.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Each Close has its own try block, so a failure on LevelSet still lets MacroWindow be
            // closed.
            try
            {
                if (LevelSet != null) LevelSet.Close();
            }
            catch (SystemException)
            {
            }

            try
            {
                if (MacroWindow != null) MacroWindow.Close();
            }
            catch (SystemException)
            {
            }
        }

        /// <summary>
        /// Re-activates an open child dialog whenever this window is activated. Exceptions are
        /// ignored, as in Window_Closing.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            // Each Activate has its own try block, as in Window_Closing, so one failing call does
            // not stop the other.
            try
            {
                if (LevelSet != null) LevelSet.Activate();
            }
            catch (SystemException)
            {
            }

            try
            {
                if (MacroWindow != null) MacroWindow.Activate();
            }
            catch (SystemException)
            {
            }
        }

        #region Override Methods

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The hook needs the window handle, which exists from Loaded on. WndProc receives both
            // the posted 0xFF messages and raw input.
            HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(WndProc);
            // RegRawInput2 receives this window's handle; WndProc's raw-input branch depends on
            // input messages sent to this same handle.
            Functions.RegRawInput2(new WindowInteropHelper(this).Handle);

            // This runs after the constructor's initData, whose programmatic selections enabled
            // these buttons, so the dialog opens with nothing to apply.
            ApplyB.IsEnabled = false;
            OKB.IsEnabled = false;
        }

        // Override Methods for <Canvas>(Custom Title) MouseLeftButtonDown
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A press outside the strip does nothing, so clicks on the body of the dialog never
            // start a drag.
            try
            {
                // Dragging starts only from the top 33-pixel strip, excluding the rightmost 38
                // pixels (583 - 38 = 545). The position is the last one recorded by
                // Window_MouseMove. DragMove throws InvalidOperationException when the left button
                // is no longer down.
                if (WindowMouseXY.X < 583 - 38 && WindowMouseXY.Y < 33) DragMove();
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Records the pointer on every move, so the drag check always sees the latest position.
        /// </summary>
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            // Mouse.GetPosition(this) is relative to the window's top-left corner, in the same
            // units as the 545 and 33 limits.
            var p = Mouse.GetPosition(this);

            WindowMouseXY.X = p.X;
            WindowMouseXY.Y = p.Y;
        }

        #endregion

        #region ButtonAction

        /// <summary>
        /// Paired with ApplyB_MouseLeave, which puts the OFF image back when the pointer leaves the
        /// label.
        /// </summary>
        private void ApplyB_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover images shared by the Apply, Cancel and OK labels.
            LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png"),
                Color1);
        }

        private void ApplyB_MouseLeave(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png"),
                Color1);
        }

        /// <summary>
        /// Marks the press handled before it bubbles up to the window, whose MouseLeftButtonDown
        /// handler starts DragMove. Shared by Apply, Cancel, OK and both link labels.
        /// </summary>
        private void ApplyB_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Reverts the device to EEPROM.EEPROMAddress.ProfileData. Apply never updates that array,
        /// so bytes already sent by Apply are sent back as well. The working copy is brought into
        /// line in the same loop.
        /// </summary>
        private void CancelB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only profile bytes are reverted here: a macro that Apply wrote through WriteMacro is
            // not sent again, and the per-button macro cache keeps it.
            for (var X = 0; BProfileData.Length > X; X++)
            {
                // Example with ProfileData[40] = 3: a byte changed to 5 but not applied is caught
                // by the first test. A byte Apply sent as 5 and then set back to 3 matches
                // ProfileData in the working copy, but the baseline still holds 5, so the second
                // test catches it and 3 is sent.
                if (BProfileData[X] != EEPROM.EEPROMAddress.ProfileData[X] || BProfileRawData[X] != EEPROM.EEPROMAddress.ProfileData[X])
                {
                    // The working copy is set back as each byte is sent; BProfileRawData is left
                    // alone, since the dialog closes below.
                    BProfileData[X] = EEPROM.EEPROMAddress.ProfileData[X];
                    // Same per-byte report as Apply and OK: the index, then the value. (byte)X
                    // keeps only the low eight bits, so indexes must stay at 255 or below.
                    Functions.SetFeature(new byte[] { 0, 196, 0xF, 0, (byte)X, BProfileData[X] }, Define.MouseDevice, 9);
                }
            }

            // Each level is created with CreateSubKey before the next chain opens it, because
            // OpenSubKey returns null for a missing key. Every chain starts again from
            // CurrentUser.
            var Regkey = Microsoft.Win32.Registry.CurrentUser;
            // OpenSubKey with true asks for write access, which the CreateSubKey and SetValue
            // calls that follow need.
            Regkey = Regkey.OpenSubKey("Software", true);
            // CreateSubKey opens the key if it already exists and creates it otherwise, so this
            // also works when the key remains from an earlier run.
            Regkey = Regkey.CreateSubKey("PelbeRex");

            // Setting to Application
            Regkey = Microsoft.Win32.Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.OpenSubKey("PelbeRex", true);
            // GAMING MOUSE is created under PelbeRex, which the chain above has just ensured.
            Regkey = Regkey.CreateSubKey("GAMING MOUSE");

            Regkey = Microsoft.Win32.Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.OpenSubKey("PelbeRex", true);
            Regkey = Regkey.OpenSubKey("GAMING MOUSE", true);
            // BLACK V2 is created under GAMING MOUSE in the same way.
            Regkey = Regkey.CreateSubKey("BLACK V2");

            Regkey = Microsoft.Win32.Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.OpenSubKey("PelbeRex", true);
            Regkey = Regkey.OpenSubKey("GAMING MOUSE", true);
            // This last chain only opens keys; after the three CreateSubKey steps every level
            // exists.
            Regkey = Regkey.OpenSubKey("BLACK V2", true);

            // Value names carry the profile and button; profile 0, button 3 gives
            // Profile0Button3App and Profile0Button3AppName under the BLACK V2 subkey.
            Regkey.SetValue("Profile" + Define.NowProfile + "Button" + ButtonNum + "App", LaunchApp[0]);
            // Cancel writes back the pair read when switchProfile last ran, so a program picked
            // with the launch label since then is replaced in the registry.
            Regkey.SetValue("Profile" + Define.NowProfile + "Button" + ButtonNum + "AppName", LaunchApp[1]);

            // The byte sent is the low hex digit of BProfileData[0]. Formatting 0x23 gives "23",
            // Substring(1, 1) gives "3", and parsing in base 16 gives 3, the same as
            // BProfileData[0] & 0x0F.
            Functions.SetFeature(new byte[] { 0, 196, 0xF, 1, Convert.ToByte(String.Format("{0:X2}", BProfileData[0]).Substring(1, 1), 16) }, Define.MouseDevice, 9);

            // Setting DialogResult closes the dialog with false.
            DialogResult = false;
        }

        /// <summary>
        /// Sends the chosen macro to the device when Function is Macro; for any other function it
        /// only sends the closing report. It returns false, before writing anything, when no macro
        /// file or no repeat mode is selected, and OK and Apply then stop before sending profile
        /// bytes.
        /// </summary>
        private bool WriteMacro()
        {
            // Index 1 is Macro. A full macro write sends 4 + 35 + 252 = 291 reports before the
            // closing one.
            if (Function.SelectedIndex == 1)
            {
                // Both checks run before anything is copied or sent, so an incomplete choice
                // leaves the device and the macro caches untouched.
                if (MAssign.SelectedIndex == -1)
                {
                    return false;
                }

                if (MRepeat.SelectedIndex == -1)
                {
                    return false;
                }

                // Device layout for profile p (0 to 4) and button n (0 to 8), taken from the
                // addresses below. Each button has a four-byte slot at 768 + 44p + 4n, a 252-byte
                // block at 1024 + 2816p + 256n, and a 35-byte block at 3328 + 2816p + 48n, placed
                // after that profile's nine long blocks. Example, p = 1 and n = 2: slot 820, long
                // block 4352, short block 6240.
                switch (Define.NowProfile)
                {
                    // First profile: slots from 768, long blocks from 1024, short blocks from
                    // 3328. Across all profiles the slots run from 768 to 979, below the first
                    // long block.
                    case 0: //profile1
                        switch (ButtonNum)
                        {
                            // Button 0 of the first profile: slot 768 to 771, short block 3328 to
                            // 3362, long block 1024 to 1275.
                            case 0x0: //button1
                                // The per-button cache receives a copy first, and the device
                                // writes below read from that cache. It must be at least
                                // MacroData.Length long, and the reads need indexes up to 291.
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro1[X] = MacroData[X];
                                }

                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((768 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro1[3], Convert.ToByte((768 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((769 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro1[2], Convert.ToByte((769 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((770 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro1[1], Convert.ToByte((770 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                // 771 takes MacroData[0], the repeat code, and 770 takes
                                // MacroData[1], the count. MacroData[4] is not sent by any of the
                                // writes.
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((771 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro1[0], Convert.ToByte((771 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);

                                // MacroData[5..39] go to 3328 + 48n. For button 0 that is
                                // addresses 3328 to 3362.
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 3328 is 0x0D00: the first byte goes out as low 0, high 13,
                                    // and the last, 3362, as low 34, high 13.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((3328 + X) % 256), EEPROM.EEPROMAddress.Profile1Macro1[5 + X], Convert.ToByte((3328 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                // MacroData[40..291] go to 1024 + 256n, with 40 + 252 = 292. For
                                // button 0 that is 1024 to 1275, inside a 256-byte stride.
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 1024 is 0x400: the block runs from low 0, high 4 to low 251,
                                    // high 4.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((1024 + X) % 256), EEPROM.EEPROMAddress.Profile1Macro1[40 + X], Convert.ToByte((1024 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;

                            // Button 1: slot 772 to 775, short block 3376, long block 1280.
                            case 1: //button2
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    // Each later button repeats button 0's steps with the
                                    // addresses shifted: +4 for the slot, +48 for the short block
                                    // and +256 for the long block.
                                    EEPROM.EEPROMAddress.Profile1Macro2[X] = MacroData[X];
                                }

                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((768 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro2[3], Convert.ToByte((768 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((769 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro2[2], Convert.ToByte((769 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((770 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro2[1], Convert.ToByte((770 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((771 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro2[0], Convert.ToByte((771 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);

                                for (var X = 0; 35 > X; X++)
                                {
                                    // 3376 = 3328 + 48, sent as low 48, high 13.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((3376 + X) % 256), EEPROM.EEPROMAddress.Profile1Macro2[5 + X], Convert.ToByte((3376 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 1280 = 1024 + 256, sent as low 0, high 5.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((1280 + X) % 256), EEPROM.EEPROMAddress.Profile1Macro2[40 + X], Convert.ToByte((1280 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;

                            // Button 2: slot 776 to 779, short block 3424, long block 1536.
                            case 0x2: //button3
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro3[X] = MacroData[X];
                                }

                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((768 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro3[3], Convert.ToByte((768 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((769 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro3[2], Convert.ToByte((769 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((770 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro3[1], Convert.ToByte((770 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((771 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro3[0], Convert.ToByte((771 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);

                                for (var X = 0; 35 > X; X++)
                                {
                                    // 3424 is sent as low 96, high 13.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((3424 + X) % 256), EEPROM.EEPROMAddress.Profile1Macro3[5 + X], Convert.ToByte((3424 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 1536 is 0x600: low 0, high 6.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((1536 + X) % 256), EEPROM.EEPROMAddress.Profile1Macro3[40 + X], Convert.ToByte((1536 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 3: slot 780 to 783, short block 3472, long block 1792.
                            case 0x3: //button4
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro4[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((768 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro4[3], Convert.ToByte((768 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((769 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro4[2], Convert.ToByte((769 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((770 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro4[1], Convert.ToByte((770 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((771 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro4[0], Convert.ToByte((771 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 3472 is sent as low 144, high 13.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((3472 + X) % 256), EEPROM.EEPROMAddress.Profile1Macro4[5 + X], Convert.ToByte((3472 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 1792 is 0x700: low 0, high 7.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((1792 + X) % 256), EEPROM.EEPROMAddress.Profile1Macro4[40 + X], Convert.ToByte((1792 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 4: slot 784 to 787, short block 3520, long block 2048.
                            case 0x4: //button5
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro5[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((768 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro5[3], Convert.ToByte((768 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((769 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro5[2], Convert.ToByte((769 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((770 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro5[1], Convert.ToByte((770 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((771 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro5[0], Convert.ToByte((771 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 3520 is sent as low 192, high 13.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((3520 + X) % 256), EEPROM.EEPROMAddress.Profile1Macro5[5 + X], Convert.ToByte((3520 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 2048 is 0x800: low 0, high 8.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((2048 + X) % 256), EEPROM.EEPROMAddress.Profile1Macro5[40 + X], Convert.ToByte((2048 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 5: slot 788 to 791, short block 3568, long block 2304.
                            case 0x5: //button6
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro6[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((768 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro6[3], Convert.ToByte((768 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((769 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro6[2], Convert.ToByte((769 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((770 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro6[1], Convert.ToByte((770 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((771 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro6[0], Convert.ToByte((771 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 3568 is sent as low 240, high 13; the block ends at 3602,
                                    // which crosses into high byte 14.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((3568 + X) % 256), EEPROM.EEPROMAddress.Profile1Macro6[5 + X], Convert.ToByte((3568 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 2304 is 0x900: low 0, high 9.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((2304 + X) % 256), EEPROM.EEPROMAddress.Profile1Macro6[40 + X], Convert.ToByte((2304 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 6: slot 792 to 795, short block 3616, long block 2560.
                            case 0x6: //button7
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro7[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((768 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro7[3], Convert.ToByte((768 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((769 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro7[2], Convert.ToByte((769 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((770 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro7[1], Convert.ToByte((770 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((771 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro7[0], Convert.ToByte((771 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 3616 is 0xE20: low 32, high 14.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((3616 + X) % 256), EEPROM.EEPROMAddress.Profile1Macro7[5 + X], Convert.ToByte((3616 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 2560 is 0xA00: low 0, high 10.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((2560 + X) % 256), EEPROM.EEPROMAddress.Profile1Macro7[40 + X], Convert.ToByte((2560 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 7: slot 796 to 799, short block 3664, long block 2816.
                            case 0x7: //button8
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro8[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((768 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro8[3], Convert.ToByte((768 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((769 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro8[2], Convert.ToByte((769 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((770 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro8[1], Convert.ToByte((770 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((771 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro8[0], Convert.ToByte((771 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 3664 is sent as low 80, high 14.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((3664 + X) % 256), EEPROM.EEPROMAddress.Profile1Macro8[5 + X], Convert.ToByte((3664 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 2816 is 0xB00: low 0, high 11.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((2816 + X) % 256), EEPROM.EEPROMAddress.Profile1Macro8[40 + X], Convert.ToByte((2816 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 8: slot 800 to 803, short block 3712, long block 3072. The
                            // long block ends at 3323, just before the short blocks begin at 3328.
                            case 0x8: //button9
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile1Macro9[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((768 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro9[3], Convert.ToByte((768 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((769 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro9[2], Convert.ToByte((769 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((770 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro9[1], Convert.ToByte((770 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((771 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile1Macro9[0], Convert.ToByte((771 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 3712 is sent as low 128, high 14.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((3712 + X) % 256), EEPROM.EEPROMAddress.Profile1Macro9[5 + X], Convert.ToByte((3712 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 3072 is 0xC00: low 0, high 12.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((3072 + X) % 256), EEPROM.EEPROMAddress.Profile1Macro9[40 + X], Convert.ToByte((3072 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                        }
                        break;

                    // Second profile: slot base 812 = 768 + 44 (eleven four-byte slots per
                    // profile, nine of them used), long blocks from 3840, short blocks from 6144.
                    case 1: //profile2
                        // In the second profile, button n uses slot 812 + 4n, short block 6144 +
                        // 48n and long block 3840 + 256n.
                        switch (ButtonNum)
                        {
                            // Button 0: slot 812 to 815, short block 6144, long block 3840.
                            case 0x0: //button1
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro1[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((812 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro1[3], Convert.ToByte((812 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                // 812 is 0x32C: low 44, high 3, so 813 here goes out as low 45.
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((813 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro1[2], Convert.ToByte((813 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((814 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro1[1], Convert.ToByte((814 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((815 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro1[0], Convert.ToByte((815 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 6144 is 0x1800: low 0, high 24.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((6144 + X) % 256), EEPROM.EEPROMAddress.Profile2Macro1[5 + X], Convert.ToByte((6144 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 3840 is 0xF00: low 0, high 15; this block ends at 4091.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((3840 + X) % 256), EEPROM.EEPROMAddress.Profile2Macro1[40 + X], Convert.ToByte((3840 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 1: slot 816 to 819, short block 6192, long block 4096.
                            case 0x1: //2
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro2[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((812 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro2[3], Convert.ToByte((812 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((813 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro2[2], Convert.ToByte((813 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((814 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro2[1], Convert.ToByte((814 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((815 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro2[0], Convert.ToByte((815 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 6192 is sent as low 48, high 24.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((6192 + X) % 256), EEPROM.EEPROMAddress.Profile2Macro2[5 + X], Convert.ToByte((6192 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 4096 is 0x1000: low 0, high 16.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((4096 + X) % 256), EEPROM.EEPROMAddress.Profile2Macro2[40 + X], Convert.ToByte((4096 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 2: slot 820 to 823, short block 6240, long block 4352.
                            case 0x2: //3
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro3[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((812 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro3[3], Convert.ToByte((812 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((813 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro3[2], Convert.ToByte((813 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((814 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro3[1], Convert.ToByte((814 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((815 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro3[0], Convert.ToByte((815 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 6240 is sent as low 96, high 24.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((6240 + X) % 256), EEPROM.EEPROMAddress.Profile2Macro3[5 + X], Convert.ToByte((6240 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 4352 is 0x1100: low 0, high 17.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((4352 + X) % 256), EEPROM.EEPROMAddress.Profile2Macro3[40 + X], Convert.ToByte((4352 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 3: slot 824 to 827, short block 6288, long block 4608.
                            case 0x3: //4
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro4[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((812 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro4[3], Convert.ToByte((812 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((813 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro4[2], Convert.ToByte((813 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((814 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro4[1], Convert.ToByte((814 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((815 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro4[0], Convert.ToByte((815 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 6288 is sent as low 144, high 24.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((6288 + X) % 256), EEPROM.EEPROMAddress.Profile2Macro4[5 + X], Convert.ToByte((6288 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 4608 is 0x1200: low 0, high 18.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((4608 + X) % 256), EEPROM.EEPROMAddress.Profile2Macro4[40 + X], Convert.ToByte((4608 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 4: slot 828 to 831, short block 6336, long block 4864.
                            case 0x4: //5
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro5[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((812 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro5[3], Convert.ToByte((812 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((813 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro5[2], Convert.ToByte((813 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((814 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro5[1], Convert.ToByte((814 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((815 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro5[0], Convert.ToByte((815 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 6336 is sent as low 192, high 24.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((6336 + X) % 256), EEPROM.EEPROMAddress.Profile2Macro5[5 + X], Convert.ToByte((6336 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 4864 is 0x1300: low 0, high 19.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((4864 + X) % 256), EEPROM.EEPROMAddress.Profile2Macro5[40 + X], Convert.ToByte((4864 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 5: slot 832 to 835, short block 6384, long block 5120.
                            case 0x5: //6
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro6[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((812 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro6[3], Convert.ToByte((812 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((813 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro6[2], Convert.ToByte((813 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((814 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro6[1], Convert.ToByte((814 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((815 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro6[0], Convert.ToByte((815 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 6384 is sent as low 240, high 24.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((6384 + X) % 256), EEPROM.EEPROMAddress.Profile2Macro6[5 + X], Convert.ToByte((6384 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 5120 is 0x1400: low 0, high 20.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((5120 + X) % 256), EEPROM.EEPROMAddress.Profile2Macro6[40 + X], Convert.ToByte((5120 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 6: slot 836 to 839, short block 6432, long block 5376.
                            case 0x6: //7
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro7[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((812 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro7[3], Convert.ToByte((812 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((813 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro7[2], Convert.ToByte((813 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((814 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro7[1], Convert.ToByte((814 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((815 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro7[0], Convert.ToByte((815 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 6432 is 0x1920: low 32, high 25.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((6432 + X) % 256), EEPROM.EEPROMAddress.Profile2Macro7[5 + X], Convert.ToByte((6432 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 5376 is 0x1500: low 0, high 21.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((5376 + X) % 256), EEPROM.EEPROMAddress.Profile2Macro7[40 + X], Convert.ToByte((5376 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 7: slot 840 to 843, short block 6480, long block 5632.
                            case 0x7: //8
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro8[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((812 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro8[3], Convert.ToByte((812 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((813 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro8[2], Convert.ToByte((813 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((814 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro8[1], Convert.ToByte((814 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((815 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro8[0], Convert.ToByte((815 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 6480 is sent as low 80, high 25.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((6480 + X) % 256), EEPROM.EEPROMAddress.Profile2Macro8[5 + X], Convert.ToByte((6480 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 5632 is 0x1600: low 0, high 22.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((5632 + X) % 256), EEPROM.EEPROMAddress.Profile2Macro8[40 + X], Convert.ToByte((5632 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 8: slot 844 to 847, short block 6528, long block 5888. The
                            // long block ends at 6139, below the short blocks at 6144.
                            case 0x8: //9
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile2Macro9[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((812 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro9[3], Convert.ToByte((812 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((813 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro9[2], Convert.ToByte((813 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((814 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro9[1], Convert.ToByte((814 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((815 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile2Macro9[0], Convert.ToByte((815 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 6528 is sent as low 128, high 25.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((6528 + X) % 256), EEPROM.EEPROMAddress.Profile2Macro9[5 + X], Convert.ToByte((6528 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 5888 is 0x1700: low 0, high 23.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((5888 + X) % 256), EEPROM.EEPROMAddress.Profile2Macro9[40 + X], Convert.ToByte((5888 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                        }
                        break;

                    // Third profile: slot base 856, long blocks from 6656, short blocks from 8960.
                    case 2: //profile3
                        // In the third profile, button n uses slot 856 + 4n, short block 8960 +
                        // 48n and long block 6656 + 256n.
                        switch (ButtonNum)
                        {
                            // Button 0: slot 856 to 859, short block 8960, long block 6656.
                            case 0x0: //button1
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro1[X] = MacroData[X];
                                }
                                // 856 is 0x358: low 88, high 3.
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((856 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro1[3], Convert.ToByte((856 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((857 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro1[2], Convert.ToByte((857 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((858 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro1[1], Convert.ToByte((858 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((859 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro1[0], Convert.ToByte((859 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 8960 is 0x2300: low 0, high 35.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((8960 + X) % 256), EEPROM.EEPROMAddress.Profile3Macro1[5 + X], Convert.ToByte((8960 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 6656 is 0x1A00: low 0, high 26.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((6656 + X) % 256), EEPROM.EEPROMAddress.Profile3Macro1[40 + X], Convert.ToByte((6656 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 1: slot 860 to 863, short block 9008, long block 6912.
                            case 0x1: //2
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro2[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((856 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro2[3], Convert.ToByte((856 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((857 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro2[2], Convert.ToByte((857 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((858 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro2[1], Convert.ToByte((858 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((859 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro2[0], Convert.ToByte((859 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 9008 is sent as low 48, high 35.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((9008 + X) % 256), EEPROM.EEPROMAddress.Profile3Macro2[5 + X], Convert.ToByte((9008 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 6912 is 0x1B00: low 0, high 27.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((6912 + X) % 256), EEPROM.EEPROMAddress.Profile3Macro2[40 + X], Convert.ToByte((6912 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 2: slot 864 to 867, short block 9056, long block 7168.
                            case 0x2: //3
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro3[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((856 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro3[3], Convert.ToByte((856 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((857 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro3[2], Convert.ToByte((857 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((858 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro3[1], Convert.ToByte((858 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((859 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro3[0], Convert.ToByte((859 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 9056 is sent as low 96, high 35.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((9056 + X) % 256), EEPROM.EEPROMAddress.Profile3Macro3[5 + X], Convert.ToByte((9056 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 7168 is 0x1C00: low 0, high 28.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((7168 + X) % 256), EEPROM.EEPROMAddress.Profile3Macro3[40 + X], Convert.ToByte((7168 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 3: slot 868 to 871, short block 9104, long block 7424.
                            case 0x3: //4
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro4[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((856 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro4[3], Convert.ToByte((856 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((857 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro4[2], Convert.ToByte((857 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((858 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro4[1], Convert.ToByte((858 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((859 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro4[0], Convert.ToByte((859 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 9104 is sent as low 144, high 35.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((9104 + X) % 256), EEPROM.EEPROMAddress.Profile3Macro4[5 + X], Convert.ToByte((9104 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 7424 is 0x1D00: low 0, high 29.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((7424 + X) % 256), EEPROM.EEPROMAddress.Profile3Macro4[40 + X], Convert.ToByte((7424 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 4: slot 872 to 875, short block 9152, long block 7680.
                            case 0x4: //5
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro5[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((856 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro5[3], Convert.ToByte((856 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((857 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro5[2], Convert.ToByte((857 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((858 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro5[1], Convert.ToByte((858 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((859 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro5[0], Convert.ToByte((859 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 9152 is sent as low 192, high 35.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((9152 + X) % 256), EEPROM.EEPROMAddress.Profile3Macro5[5 + X], Convert.ToByte((9152 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 7680 is 0x1E00: low 0, high 30.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((7680 + X) % 256), EEPROM.EEPROMAddress.Profile3Macro5[40 + X], Convert.ToByte((7680 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 5: slot 876 to 879, short block 9200, long block 7936.
                            case 0x5: //6
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro6[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((856 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro6[3], Convert.ToByte((856 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((857 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro6[2], Convert.ToByte((857 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((858 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro6[1], Convert.ToByte((858 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((859 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro6[0], Convert.ToByte((859 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 9200 is sent as low 240, high 35.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((9200 + X) % 256), EEPROM.EEPROMAddress.Profile3Macro6[5 + X], Convert.ToByte((9200 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 7936 is 0x1F00: low 0, high 31.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((7936 + X) % 256), EEPROM.EEPROMAddress.Profile3Macro6[40 + X], Convert.ToByte((7936 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 6: slot 880 to 883, short block 9248, long block 8192.
                            case 0x6: //7
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro7[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((856 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro7[3], Convert.ToByte((856 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((857 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro7[2], Convert.ToByte((857 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((858 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro7[1], Convert.ToByte((858 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((859 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro7[0], Convert.ToByte((859 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 9248 is sent as low 32, high 36.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((9248 + X) % 256), EEPROM.EEPROMAddress.Profile3Macro7[5 + X], Convert.ToByte((9248 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 8192 is 0x2000: low 0, high 32.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((8192 + X) % 256), EEPROM.EEPROMAddress.Profile3Macro7[40 + X], Convert.ToByte((8192 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 7: slot 884 to 887, short block 9296, long block 8448.
                            case 0x7: //8
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro8[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((856 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro8[3], Convert.ToByte((856 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((857 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro8[2], Convert.ToByte((857 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((858 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro8[1], Convert.ToByte((858 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((859 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro8[0], Convert.ToByte((859 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 9296 is sent as low 80, high 36.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((9296 + X) % 256), EEPROM.EEPROMAddress.Profile3Macro8[5 + X], Convert.ToByte((9296 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 8448 is 0x2100: low 0, high 33.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((8448 + X) % 256), EEPROM.EEPROMAddress.Profile3Macro8[40 + X], Convert.ToByte((8448 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 8: slot 888 to 891, short block 9344, long block 8704. The
                            // long block ends at 8955, below 8960.
                            case 0x8: //9
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile3Macro9[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((856 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro9[3], Convert.ToByte((856 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((857 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro9[2], Convert.ToByte((857 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((858 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro9[1], Convert.ToByte((858 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((859 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile3Macro9[0], Convert.ToByte((859 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 9344 is sent as low 128, high 36.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((9344 + X) % 256), EEPROM.EEPROMAddress.Profile3Macro9[5 + X], Convert.ToByte((9344 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 8704 is 0x2200: low 0, high 34.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((8704 + X) % 256), EEPROM.EEPROMAddress.Profile3Macro9[40 + X], Convert.ToByte((8704 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                        }
                        break;

                    // Fourth profile: slot base 900, long blocks from 9472, short blocks from
                    // 11776.
                    case 3: //profile4
                        // In the fourth profile, button n uses slot 900 + 4n, short block 11776 +
                        // 48n and long block 9472 + 256n.
                        switch (ButtonNum)
                        {
                            // Button 0: slot 900 to 903, short block 11776, long block 9472.
                            case 0x0: //button1
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro1[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((900 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro1[3], Convert.ToByte((900 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                // 900 is 0x384: low 132, high 3, so 901 here is low 133.
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((901 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro1[2], Convert.ToByte((901 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((902 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro1[1], Convert.ToByte((902 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((903 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro1[0], Convert.ToByte((903 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 11776 is 0x2E00: low 0, high 46.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((11776 + X) % 256), EEPROM.EEPROMAddress.Profile4Macro1[5 + X], Convert.ToByte((11776 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 9472 is 0x2500: low 0, high 37.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((9472 + X) % 256), EEPROM.EEPROMAddress.Profile4Macro1[40 + X], Convert.ToByte((9472 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 1: slot 904 to 907, short block 11824, long block 9728.
                            case 0x1: //2
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro2[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((900 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro2[3], Convert.ToByte((900 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((901 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro2[2], Convert.ToByte((901 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((902 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro2[1], Convert.ToByte((902 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((903 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro2[0], Convert.ToByte((903 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 11824 is sent as low 48, high 46.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((11824 + X) % 256), EEPROM.EEPROMAddress.Profile4Macro2[5 + X], Convert.ToByte((11824 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 9728 is 0x2600: low 0, high 38.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((9728 + X) % 256), EEPROM.EEPROMAddress.Profile4Macro2[40 + X], Convert.ToByte((9728 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 2: slot 908 to 911, short block 11872, long block 9984.
                            case 0x2: //3
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro3[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((900 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro3[3], Convert.ToByte((900 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((901 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro3[2], Convert.ToByte((901 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((902 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro3[1], Convert.ToByte((902 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((903 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro3[0], Convert.ToByte((903 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 11872 is sent as low 96, high 46.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((11872 + X) % 256), EEPROM.EEPROMAddress.Profile4Macro3[5 + X], Convert.ToByte((11872 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 9984 is 0x2700: low 0, high 39.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((9984 + X) % 256), EEPROM.EEPROMAddress.Profile4Macro3[40 + X], Convert.ToByte((9984 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 3: slot 912 to 915, short block 11920, long block 10240.
                            case 0x3: //4
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro4[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((900 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro4[3], Convert.ToByte((900 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((901 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro4[2], Convert.ToByte((901 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((902 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro4[1], Convert.ToByte((902 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((903 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro4[0], Convert.ToByte((903 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 11920 is sent as low 144, high 46.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((11920 + X) % 256), EEPROM.EEPROMAddress.Profile4Macro4[5 + X], Convert.ToByte((11920 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 10240 is 0x2800: low 0, high 40.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((10240 + X) % 256), EEPROM.EEPROMAddress.Profile4Macro4[40 + X], Convert.ToByte((10240 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 4: slot 916 to 919, short block 11968, long block 10496.
                            case 0x4: //5
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro5[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((900 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro5[3], Convert.ToByte((900 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((901 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro5[2], Convert.ToByte((901 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((902 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro5[1], Convert.ToByte((902 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((903 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro5[0], Convert.ToByte((903 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 11968 is sent as low 192, high 46.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((11968 + X) % 256), EEPROM.EEPROMAddress.Profile4Macro5[5 + X], Convert.ToByte((11968 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 10496 is 0x2900: low 0, high 41.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((10496 + X) % 256), EEPROM.EEPROMAddress.Profile4Macro5[40 + X], Convert.ToByte((10496 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 5: slot 920 to 923, short block 12016, long block 10752.
                            case 0x5: //6
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro6[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((900 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro6[3], Convert.ToByte((900 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((901 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro6[2], Convert.ToByte((901 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((902 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro6[1], Convert.ToByte((902 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((903 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro6[0], Convert.ToByte((903 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 12016 is sent as low 240, high 46.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((12016 + X) % 256), EEPROM.EEPROMAddress.Profile4Macro6[5 + X], Convert.ToByte((12016 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 10752 is 0x2A00: low 0, high 42.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((10752 + X) % 256), EEPROM.EEPROMAddress.Profile4Macro6[40 + X], Convert.ToByte((10752 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 6: slot 924 to 927, short block 12064, long block 11008.
                            case 0x6: //7
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro7[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((900 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro7[3], Convert.ToByte((900 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((901 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro7[2], Convert.ToByte((901 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((902 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro7[1], Convert.ToByte((902 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((903 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro7[0], Convert.ToByte((903 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 12064 is sent as low 32, high 47.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((12064 + X) % 256), EEPROM.EEPROMAddress.Profile4Macro7[5 + X], Convert.ToByte((12064 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 11008 is 0x2B00: low 0, high 43.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((11008 + X) % 256), EEPROM.EEPROMAddress.Profile4Macro7[40 + X], Convert.ToByte((11008 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 7: slot 928 to 931, short block 12112, long block 11264.
                            case 0x7: //8
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro8[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((900 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro8[3], Convert.ToByte((900 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((901 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro8[2], Convert.ToByte((901 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((902 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro8[1], Convert.ToByte((902 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((903 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro8[0], Convert.ToByte((903 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 12112 is sent as low 80, high 47.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((12112 + X) % 256), EEPROM.EEPROMAddress.Profile4Macro8[5 + X], Convert.ToByte((12112 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 11264 is 0x2C00: low 0, high 44.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((11264 + X) % 256), EEPROM.EEPROMAddress.Profile4Macro8[40 + X], Convert.ToByte((11264 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 8: slot 932 to 935, short block 12160, long block 11520. The
                            // long block ends at 11771, below 11776.
                            case 0x8: //9
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile4Macro9[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((900 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro9[3], Convert.ToByte((900 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((901 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro9[2], Convert.ToByte((901 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((902 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro9[1], Convert.ToByte((902 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((903 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile4Macro9[0], Convert.ToByte((903 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 12160 is sent as low 128, high 47.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((12160 + X) % 256), EEPROM.EEPROMAddress.Profile4Macro9[5 + X], Convert.ToByte((12160 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 11520 is 0x2D00: low 0, high 45.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((11520 + X) % 256), EEPROM.EEPROMAddress.Profile4Macro9[40 + X], Convert.ToByte((11520 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                        }
                        break;

                    // Fifth profile: slot base 944, long blocks from 12288, short blocks from
                    // 14592. The last short block ends at 14976 + 34 = 15010, below the profile
                    // headers at 15104.
                    case 4: //profile5
                        // In the fifth profile, button n uses slot 944 + 4n, short block 14592 +
                        // 48n and long block 12288 + 256n.
                        switch (ButtonNum)
                        {
                            // Button 0: slot 944 to 947, short block 14592, long block 12288.
                            case 0x0: //button1
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro1[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((944 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro1[3], Convert.ToByte((944 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                // 944 is 0x3B0: low 176, high 3, so 945 here is low 177.
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((945 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro1[2], Convert.ToByte((945 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((946 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro1[1], Convert.ToByte((946 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((947 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro1[0], Convert.ToByte((947 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 14592 is 0x3900: low 0, high 57.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((14592 + X) % 256), EEPROM.EEPROMAddress.Profile5Macro1[5 + X], Convert.ToByte((14592 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 12288 is 0x3000: low 0, high 48.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((12288 + X) % 256), EEPROM.EEPROMAddress.Profile5Macro1[40 + X], Convert.ToByte((12288 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 1: slot 948 to 951, short block 14640, long block 12544.
                            case 0x1: //2
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro2[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((944 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro2[3], Convert.ToByte((944 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((945 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro2[2], Convert.ToByte((945 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((946 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro2[1], Convert.ToByte((946 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((947 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro2[0], Convert.ToByte((947 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 14640 is sent as low 48, high 57.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((14640 + X) % 256), EEPROM.EEPROMAddress.Profile5Macro2[5 + X], Convert.ToByte((14640 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 12544 is 0x3100: low 0, high 49.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((12544 + X) % 256), EEPROM.EEPROMAddress.Profile5Macro2[40 + X], Convert.ToByte((12544 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 2: slot 952 to 955, short block 14688, long block 12800.
                            case 0x2: //3
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro3[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((944 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro3[3], Convert.ToByte((944 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((945 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro3[2], Convert.ToByte((945 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((946 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro3[1], Convert.ToByte((946 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((947 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro3[0], Convert.ToByte((947 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 14688 is sent as low 96, high 57.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((14688 + X) % 256), EEPROM.EEPROMAddress.Profile5Macro3[5 + X], Convert.ToByte((14688 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 12800 is 0x3200: low 0, high 50.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((12800 + X) % 256), EEPROM.EEPROMAddress.Profile5Macro3[40 + X], Convert.ToByte((12800 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 3: slot 956 to 959, short block 14736, long block 13056.
                            case 0x3: //4
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro4[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((944 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro4[3], Convert.ToByte((944 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((945 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro4[2], Convert.ToByte((945 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((946 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro4[1], Convert.ToByte((946 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((947 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro4[0], Convert.ToByte((947 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 14736 is sent as low 144, high 57.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((14736 + X) % 256), EEPROM.EEPROMAddress.Profile5Macro4[5 + X], Convert.ToByte((14736 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 13056 is 0x3300: low 0, high 51.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((13056 + X) % 256), EEPROM.EEPROMAddress.Profile5Macro4[40 + X], Convert.ToByte((13056 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 4: slot 960 to 963, short block 14784, long block 13312.
                            case 0x4: //5
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro5[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((944 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro5[3], Convert.ToByte((944 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((945 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro5[2], Convert.ToByte((945 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((946 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro5[1], Convert.ToByte((946 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((947 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro5[0], Convert.ToByte((947 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 14784 is sent as low 192, high 57.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((14784 + X) % 256), EEPROM.EEPROMAddress.Profile5Macro5[5 + X], Convert.ToByte((14784 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 13312 is 0x3400: low 0, high 52.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((13312 + X) % 256), EEPROM.EEPROMAddress.Profile5Macro5[40 + X], Convert.ToByte((13312 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 5: slot 964 to 967, short block 14832, long block 13568.
                            case 0x5: //6
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro6[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((944 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro6[3], Convert.ToByte((944 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((945 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro6[2], Convert.ToByte((945 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((946 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro6[1], Convert.ToByte((946 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((947 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro6[0], Convert.ToByte((947 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 14832 is sent as low 240, high 57.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((14832 + X) % 256), EEPROM.EEPROMAddress.Profile5Macro6[5 + X], Convert.ToByte((14832 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 13568 is 0x3500: low 0, high 53.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((13568 + X) % 256), EEPROM.EEPROMAddress.Profile5Macro6[40 + X], Convert.ToByte((13568 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 6: slot 968 to 971, short block 14880, long block 13824.
                            case 0x6: //7
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro7[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((944 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro7[3], Convert.ToByte((944 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((945 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro7[2], Convert.ToByte((945 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((946 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro7[1], Convert.ToByte((946 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((947 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro7[0], Convert.ToByte((947 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 14880 is sent as low 32, high 58.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((14880 + X) % 256), EEPROM.EEPROMAddress.Profile5Macro7[5 + X], Convert.ToByte((14880 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 13824 is 0x3600: low 0, high 54.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((13824 + X) % 256), EEPROM.EEPROMAddress.Profile5Macro7[40 + X], Convert.ToByte((13824 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 7: slot 972 to 975, short block 14928, long block 14080.
                            case 0x7: //8
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro8[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((944 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro8[3], Convert.ToByte((944 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((945 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro8[2], Convert.ToByte((945 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((946 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro8[1], Convert.ToByte((946 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((947 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro8[0], Convert.ToByte((947 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 14928 is sent as low 80, high 58.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((14928 + X) % 256), EEPROM.EEPROMAddress.Profile5Macro8[5 + X], Convert.ToByte((14928 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 14080 is 0x3700: low 0, high 55.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((14080 + X) % 256), EEPROM.EEPROMAddress.Profile5Macro8[40 + X], Convert.ToByte((14080 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                            // Button 8: slot 976 to 979, the highest slot used; short block 14976,
                            // and long block 14336, which ends at 14587, just below 14592.
                            case 0x8: //9
                                for (var X = 0; MacroData.Length > X; X++)
                                {
                                    EEPROM.EEPROMAddress.Profile5Macro9[X] = MacroData[X];
                                }
                                //write to device
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((944 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro9[3], Convert.ToByte((944 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((945 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro9[2], Convert.ToByte((945 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((946 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro9[1], Convert.ToByte((946 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((947 + ButtonNum * 4) % 256), EEPROM.EEPROMAddress.Profile5Macro9[0], Convert.ToByte((947 + ButtonNum * 4) / 256) }, Define.MouseDevice, 9);
                                for (var X = 0; 35 > X; X++)
                                {
                                    // 14976 is sent as low 128, high 58.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((14976 + X) % 256), EEPROM.EEPROMAddress.Profile5Macro9[5 + X], Convert.ToByte((14976 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                for (var X = 0; 252 > X; X++)
                                {
                                    // 14336 is 0x3800: low 0, high 56.
                                    Functions.SetFeature(new byte[] { 0, 222, Convert.ToByte((14336 + X) % 256), EEPROM.EEPROMAddress.Profile5Macro9[40 + X], Convert.ToByte((14336 + X) / 256) }, Define.MouseDevice, 9);
                                }
                                break;
                        }
                        // Neither the profile switch nor the button switches has a default, so a
                        // NowProfile outside 0 to 4 or a ButtonNum outside 0 to 8 writes no macro
                        // here and the method still goes on to return true.
                        break;
                }
            }

            // Sent after every successful call, whether or not a macro was written.
            Functions.SetFeature(new byte[] { 0, 196, 2, 0, 0, }, Define.MouseDevice, 9);

            return true;
        }

        /// <summary>
        /// Writes the macro if one is chosen, then every byte that differs from
        /// EEPROM.EEPROMAddress.ProfileData, updating that array and the current profile's cache,
        /// and closes the dialog with true. Bytes already sent by Apply still differ from
        /// ProfileData, so they are sent again here.
        /// </summary>
        private void OKB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Mouse.OverrideCursor applies to the whole application, not just this window, while
            // the macro and the profile bytes are sent.
            Mouse.OverrideCursor = Cursors.Wait;

            // On false nothing has been written yet, and the dialog stays open.
            if (!WriteMacro())
            {
                // Arrow replaces the wait cursor with an application-wide arrow before returning.
                Mouse.OverrideCursor = Cursors.Arrow;

                return;
            }

            for (var X = 0; BProfileData.Length > X; X++)
            {
                // Example: Apply sent 5 for a byte ProfileData holds as 3, and the user then set
                // it back to 3. The first test is false, but the baseline 5 differs from 3, so 3
                // is sent and the device matches ProfileData again.
                if (BProfileData[X] != EEPROM.EEPROMAddress.ProfileData[X] || BProfileRawData[X] != BProfileData[X])
                {
                    // After the loop ProfileData equals the working copy at every index the loop
                    // covers, since every differing byte is copied here.
                    EEPROM.EEPROMAddress.ProfileData[X] = BProfileData[X];

                    // Keeps the per-profile cache that LoadProfileData copies from in step with
                    // ProfileData. The cache for Define.NowProfile must already be allocated. A
                    // NowProfile outside 0 to 4 updates only ProfileData.
                    switch (Define.NowProfile)
                    {
                        case 0:
                            EEPROM.EEPROMAddress.Profile1Data[X] = BProfileData[X];
                            break;
                        case 1:
                            EEPROM.EEPROMAddress.Profile2Data[X] = BProfileData[X];
                            break;
                        case 2:
                            EEPROM.EEPROMAddress.Profile3Data[X] = BProfileData[X];
                            break;
                        case 3:
                            EEPROM.EEPROMAddress.Profile4Data[X] = BProfileData[X];
                            break;
                        case 4:
                            EEPROM.EEPROMAddress.Profile5Data[X] = BProfileData[X];
                            break;
                    }

                    Functions.SetFeature(new byte[] { 0, 196, 0xF, 0, (byte)X, BProfileData[X] },
                        Define.MouseDevice, 9);
                }
            }

            // OK sends no 0xF/1 report with the low digit of byte 0, unlike Apply and Cancel; the
            // only report it sends outside the loop is WriteMacro's closing one, sent before the
            // loop.
            Mouse.OverrideCursor = Cursors.Arrow;

            // Setting DialogResult to true closes the dialog, and the caller's ShowDialog returns
            // true.
            DialogResult = true;
        }

        /// <summary>
        /// Sends only the bytes changed since the last Apply and keeps the dialog open. It leaves
        /// EEPROM.EEPROMAddress.ProfileData untouched, which is what lets Cancel revert those
        /// bytes. OK stays enabled.
        /// </summary>
        private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;

            // WriteMacro runs on every Apply, so a chosen macro is sent again each time, even if
            // nothing has changed since the last Apply.
            if (!WriteMacro())
            {
                Mouse.OverrideCursor = Cursors.Arrow;

                return;
            }

            for (var X = 0; BProfileData.Length > X; X++)
            {
                // BProfileRawData becomes the new baseline, so a second Apply sends nothing for
                // bytes that have not changed since.
                if (BProfileData[X] != BProfileRawData[X])
                {
                    // The baseline is updated byte by byte just before each send.
                    BProfileRawData[X] = BProfileData[X];
                    Functions.SetFeature(new byte[] { 0, 196, 0xF, 0, (byte)X, BProfileData[X] },
                        Define.MouseDevice, 9);
                }
            }

            // Same low-digit value as in Cancel: BProfileData[0] & 0x0F.
            Functions.SetFeature(
                new byte[]
                {
                    0, 196, 0xF, 1,
                    Convert.ToByte(String.Format("{0:X2}", BProfileData[0]).Substring(1, 1), 16)
                }, Define.MouseDevice, 9);
            Mouse.OverrideCursor = Cursors.Arrow;

            // Only Apply is disabled; the next handler that edits the working copy enables it
            // again. OK keeps its state.
            ApplyB.IsEnabled = false;
        }

        /// <summary>
        /// The label's image path is its state: LinkOFF switches to LinkON and back. Only LinkB2
        /// swaps sliders; ON shows separate X and Y sliders, OFF the combined one. LinkB changes
        /// only its image.
        /// </summary>
        private void LinkB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The brush's image doubles as the link state; no field in this class records whether
            // the axes are linked.
            var d1 = ((Label)sender).Background as ImageBrush;

            // ImageSource.ToString() returns the pack URI, so the file name decides the branch.
            if (d1.ImageSource.ToString().Contains("LinkOFF.png"))
            {
                if (((Label)sender).Name == "LinkB2")
                {
                    // Separate mode: the X/Y grid is shown, and the combined slider and its label
                    // are hidden.
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;

                    // Both axis sliders start at the combined value. A slider whose value does not
                    // change raises no ValueChanged, and bytes 25 and 26 keep what the combined
                    // slider wrote, which was the same for both.
                    SenSliderX.Value = SenSlider.Value;
                    SenSliderY.Value = SenSlider.Value;

                    // These lines run after any ValueChanged raised by the two assignments above,
                    // so X and Y end up showing value × 100 (slider 5 gives 500) instead of the
                    // PathDPIValue text that handler writes.
                    X.Content = SenSlider.Value * 100;
                    Y.Content = SenSlider.Value * 100;
                }
                // The image switches to LinkON for both labels; for LinkB this and the enabling at
                // the end are the only effects.
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/LinkON.png"), Color1);
            }
            else if (d1.ImageSource.ToString().Contains("LinkON.png"))
            {
                if (((Label)sender).Name == "LinkB2")
                {
                    // Combined mode: the grid is hidden, and the single slider and its label are
                    // shown again.
                    SenSliderGrid.Visibility = Visibility.Hidden;
                    SenSlider.Visibility = Visibility.Visible;
                    XY.Visibility = Visibility.Visible;

                    // Going back to combined mode takes the X value.
                    SenSlider.Value = SenSliderX.Value;
                    // If SenSlider's value changes, its handler writes the X value into both bytes
                    // 25 and 26; if it was already equal, the bytes keep the separate X and Y
                    // values. The label then shows value × 100 either way.
                    XY.Content = SenSlider.Value * 100;
                }

                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/LinkOFF.png"), Color1);
            }

            // Both buttons are enabled even when only LinkB's image changed.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        /// <summary>
        /// Shared by all three sliders. It writes byte 25 for X, byte 26 for Y and both for the
        /// combined slider, using A95PathDPIValue of the integer slider position. Assigning the
        /// rounded Value raises ValueChanged once more with an integer, which rounding leaves
        /// unchanged, so the handler goes no deeper.
        /// </summary>
        private void SenSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // X, Y and XY are null until InitializeComponent has created them, so an early
            // ValueChanged skips the body but still reaches the two enabling lines. The rounding
            // uses Convert.ToInt32, which rounds halves to even: 2.5 becomes 2 and 3.5 becomes 4.
            if (X != null && Y != null && XY != null)
            {
                ((Slider)sender).Value = Convert.ToInt32(((Slider)sender).Value);

                // The sender's Name picks the axis, so the three sliders must keep exactly these
                // names.
                if (((Slider)sender).Name == "SenSliderX")
                {
                    X.Visibility = Visibility.Visible;
                    // The label follows the thumb at 5.7 pixels per step from 11 pixels. Value 1
                    // gives 11, and value 57, the Maximum, gives 330.2.
                    X.Margin = new Thickness(11 + (((Slider)sender).Value - 1) * 5.7, 4, 0, 0);
                    // The label text comes from PathDPIValue, while the stored byte comes from
                    // A95PathDPIValue of the same slider position.
                    X.Content = Functions.PathDPIValue(((Slider)sender).Value);
                    // Only byte 25 changes for X, so X and Y can differ after this.
                    BProfileData[25 + 4 * ButtonNum] = Functions.A95PathDPIValue(((Slider)sender).Value);
                }

                else if (((Slider)sender).Name == "SenSliderY")
                {
                    Y.Visibility = Visibility.Visible;
                    // Y uses the same spacing with a top margin of 33 instead of 4; value 10 gives
                    // 11 + 9 × 5.7 = 62.3.
                    Y.Margin = new Thickness(11 + (((Slider)sender).Value - 1) * 5.7, 33, 0, 0);
                    Y.Content = Functions.PathDPIValue(((Slider)sender).Value);
                    // Only byte 26 changes for Y.
                    BProfileData[26 + 4 * ButtonNum] = Functions.A95PathDPIValue(((Slider)sender).Value);
                }

                else if (((Slider)sender).Name == "SenSlider")
                {
                    XY.Visibility = Visibility.Visible;
                    // Same spacing, shifted by the slider's 100-pixel margin: value 5 gives 109 +
                    // 4 × 5.7 = 131.8.
                    XY.Margin = new Thickness(109 + (((Slider)sender).Value - 1) * 5.7, 178, 0, 0);
                    XY.Content = Functions.PathDPIValue(((Slider)sender).Value);
                    // The combined slider writes the same value into both bytes, which is what
                    // makes the Temporary branch choose the combined layout on the next load.
                    BProfileData[25 + 4 * ButtonNum] = Functions.A95PathDPIValue(((Slider)sender).Value);
                    BProfileData[26 + 4 * ButtonNum] = Functions.A95PathDPIValue(((Slider)sender).Value);
                }
            }

            // Apply and OK are enabled on every value change, including the one raised by the
            // rounding above.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        #endregion

        #region ComboBoxAction

        /// <summary>
        /// Handler for the top-level Function selector; it also runs when switchProfile sets
        /// Function.SelectedIndex. Each case writes the type and parameters directly, except Single
        /// Key and Sensitivity, whose sub-selectors write them.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index -1, set at the top of switchProfile, matches no case and leaves the bytes and
            // the buttons unchanged.
            switch (((ComboBox)sender).SelectedIndex)
            {
                case 0:
                    // Mouse Function writes a fixed assignment per button. n = 0 to 4 become type
                    // 1 with bits 1, 2, 4, 0x10 and 8 (Click, Right Button, Scroll Button,
                    // Forward, Backward). n = 5 becomes type 0xD (Profile Cycle), n = 6 type 0xB
                    // (Rotate [+]), and n = 7 and 8 type 0 with parameter 0 or 1 (Scroll Up,
                    // Scroll Down). switchProfile never selects index 0, so this runs only on a
                    // user choice.
                    switch (ButtonNum)
                    {
                        // Button 0 gets Click, bit 1. Each case writes all five bytes, so no
                        // earlier parameter survives.
                        case 0:
                            BProfileData[14 + ButtonNum] = 0x1;
                            BProfileData[25 + 4 * ButtonNum] = 1;
                            BProfileData[26 + 4 * ButtonNum] = 0;
                            BProfileData[27 + 4 * ButtonNum] = 0;
                            BProfileData[28 + 4 * ButtonNum] = 0;
                            break;
                        case 1:
                            BProfileData[14 + ButtonNum] = 0x1;
                            BProfileData[25 + 4 * ButtonNum] = 2;
                            BProfileData[26 + 4 * ButtonNum] = 0;
                            BProfileData[27 + 4 * ButtonNum] = 0;
                            BProfileData[28 + 4 * ButtonNum] = 0;
                            break;
                        case 2:
                            BProfileData[14 + ButtonNum] = 0x1;
                            BProfileData[25 + 4 * ButtonNum] = 4;
                            BProfileData[26 + 4 * ButtonNum] = 0;
                            BProfileData[27 + 4 * ButtonNum] = 0;
                            BProfileData[28 + 4 * ButtonNum] = 0;
                            break;
                        case 3:
                            BProfileData[14 + ButtonNum] = 0x1;
                            BProfileData[25 + 4 * ButtonNum] = 0x10;
                            BProfileData[26 + 4 * ButtonNum] = 0;
                            BProfileData[27 + 4 * ButtonNum] = 0;
                            BProfileData[28 + 4 * ButtonNum] = 0;
                            break;
                        case 4:
                            BProfileData[14 + ButtonNum] = 0x1;
                            BProfileData[25 + 4 * ButtonNum] = 8;
                            BProfileData[26 + 4 * ButtonNum] = 0;
                            BProfileData[27 + 4 * ButtonNum] = 0;
                            BProfileData[28 + 4 * ButtonNum] = 0;
                            break;
                        // Button 5 gets type 0xD, Profile Cycle, which switchProfile later shows
                        // as Function index 5 rather than as a mouse function.
                        case 5:
                            BProfileData[14 + ButtonNum] = 0xD;
                            BProfileData[25 + 4 * ButtonNum] = 0;
                            BProfileData[26 + 4 * ButtonNum] = 0;
                            BProfileData[27 + 4 * ButtonNum] = 0;
                            BProfileData[28 + 4 * ButtonNum] = 0;
                            break;
                        // Button 6 gets 0xB, which switchProfile later shows under the sensitivity
                        // panel.
                        case 6:
                            BProfileData[14 + ButtonNum] = 0xB;
                            BProfileData[25 + 4 * ButtonNum] = 0;
                            BProfileData[26 + 4 * ButtonNum] = 0;
                            BProfileData[27 + 4 * ButtonNum] = 0;
                            BProfileData[28 + 4 * ButtonNum] = 0;
                            break;
                        // Buttons 7 and 8 get the wheel type, 0, with parameter 0 or 1.
                        case 7:
                            BProfileData[14 + ButtonNum] = 0x0;
                            BProfileData[25 + 4 * ButtonNum] = 0;
                            BProfileData[26 + 4 * ButtonNum] = 0;
                            BProfileData[27 + 4 * ButtonNum] = 0;
                            BProfileData[28 + 4 * ButtonNum] = 0;
                            break;
                        case 8:
                            BProfileData[14 + ButtonNum] = 0x0;
                            BProfileData[25 + 4 * ButtonNum] = 1;
                            BProfileData[26 + 4 * ButtonNum] = 0;
                            BProfileData[27 + 4 * ButtonNum] = 0;
                            BProfileData[28 + 4 * ButtonNum] = 0;
                            break;
                    }

                    // Mouse Function needs no sub-selection, so every panel is hidden.
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;

                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;

                case 1:
                    // ListMacro runs on every selection, so MAssign loses any earlier choice. The
                    // type is set to 6 with zero parameters, and WriteMacro refuses to write until
                    // both a file and a repeat mode are picked.
                    ListMacro();

                    // Type 6 with zeroed parameters is written before any file is chosen; only
                    // WriteMacro's checks keep an incomplete macro, and with it the profile bytes,
                    // from being sent.
                    BProfileData[14 + ButtonNum] = 0x6;
                    BProfileData[25 + 4 * ButtonNum] = 0;
                    BProfileData[26 + 4 * ButtonNum] = 0;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;

                    SingleKey.Visibility = Visibility.Hidden;
                    // The Macro panel holds MAssign and MRepeat.
                    Macro.Visibility = Visibility.Visible;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;

                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 2:
                    // Makes sure one radio button is checked. Checking MRB raises MRB_Checked,
                    // which enables Apply only if a mouse item is selected. No bytes change here.
                    if (MRB.IsChecked.Value == false)
                        if (KRB.IsChecked.Value == false)
                            MRB.IsChecked = true;
                    SingleKey.Visibility = Visibility.Visible;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;

                    // Apply and OK are not enabled here; MRB_Checked and the selectors on the
                    // Single Key panel decide that.
                    break;
                case 3:
                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;

                    // SenFunction is preselected from the stored type, and any type not listed
                    // starts at Temporary (index 0). A change of index raises
                    // SingleKeyFunction_SelectionChanged, which writes the type for that item.
                    switch (BProfileData[14 + ButtonNum])
                    {
                        // Each assignment here raises SingleKeyFunction_SelectionChanged only if
                        // it changes the index.
                        case 9:
                            SenFunction.SelectedIndex = 1;
                            break;
                        case 10:
                            SenFunction.SelectedIndex = 2;
                            break;
                        case 11:
                            // 11 maps to index 4 here, and 21 to index 3 below.
                            SenFunction.SelectedIndex = 4;
                            break;
                        case 16:
                            SenFunction.SelectedIndex = 0;
                            break;
                        case 21:
                            SenFunction.SelectedIndex = 3;
                            break;
                        default:
                            // Any other type, such as 12 or a type just written by another
                            // Function choice, starts at index 0.
                            SenFunction.SelectedIndex = 0;
                            break;
                    }

                    SenGrid.Visibility = Visibility.Visible;

                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;

                case 4:
                    // Launch is type 15. The program path goes to the registry through the launch
                    // picker, not into these bytes.
                    BProfileData[14 + ButtonNum] = 15;
                    BProfileData[25 + 4 * ButtonNum] = 0;
                    BProfileData[26 + 4 * ButtonNum] = 0;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;

                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    // The Launch panel holds the launch label, whose click handler fills the
                    // registry.
                    Launch.Visibility = Visibility.Visible;
                    SenGrid.Visibility = Visibility.Hidden;


                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 5:
                    // Profile Cycle is 13, Profile Switch 14 and Disable 255, each with zeroed
                    // parameters. switchProfile maps 13 back to index 5.
                    BProfileData[14 + ButtonNum] = 13;
                    BProfileData[25 + 4 * ButtonNum] = 0;
                    BProfileData[26 + 4 * ButtonNum] = 0;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;

                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;

                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 6:
                    // Profile Switch, type 14; switchProfile maps it back to Function index 6.
                    BProfileData[14 + ButtonNum] = 14;
                    BProfileData[25 + 4 * ButtonNum] = 0;
                    BProfileData[26 + 4 * ButtonNum] = 0;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;

                    SingleKey.Visibility = Visibility.Hidden;
                    Macro.Visibility = Visibility.Hidden;
                    Launch.Visibility = Visibility.Hidden;
                    SenGrid.Visibility = Visibility.Hidden;

                    ApplyB.IsEnabled = true;
                    OKB.IsEnabled = true;
                    break;
                case 7:
                    // 255 is also what switchProfile's fallback produces for any unknown type.
                    BProfileData[14 + ButtonNum] = 255;
                    BProfileData[25 + 4 * ButtonNum] = 0;
                    BProfileData[26 + 4 * ButtonNum] = 0;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;

                    // Disable shows no panel.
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
        /// Shared by both radio buttons, which share a parent and therefore form one group. Mouse
        /// mode needs a SingleKeyFunction selection, and keyboard mode needs a captured key in AL1,
        /// before Apply and OK are enabled. Switching modes does not touch BProfileData.
        /// </summary>
        private void MRB_Checked(object sender, RoutedEventArgs e)
        {
            // MRB and KRB share this handler; whichever is checked decides which selector is
            // usable.
            if (MRB.IsChecked.Value)
            {
                // Mouse mode: only SingleKeyFunction accepts input, and the key display and
                // capture box are disabled.
                SingleKeyFunction.IsEnabled = true;
                SingleKeyFunction2.IsEnabled = false;
                CL1.IsEnabled = false;
                AL1.IsEnabled = false;

                // An empty mouse selection keeps Apply and OK off, even if the bytes were changed
                // earlier.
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
                // Keyboard mode: SingleKeyFunction2, CL1 and AL1 are enabled, and WndProc accepts
                // captured keys.
                SingleKeyFunction2.IsEnabled = true;
                SingleKeyFunction.IsEnabled = false;
                CL1.IsEnabled = true;
                AL1.IsEnabled = true;

                // AL1 is filled by WndProc, and cleared by switchProfile and by the Copy, Paste,
                // Alt-Tab and Show Desktop entries.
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
        /// Shared by SingleKeyFunction, SingleKeyFunction2 and SenFunction. It branches on the
        /// English text from Language.ReturnEnglish, not on the index, so items may be reordered,
        /// but each item's English label must match a branch exactly. Index -1 writes no bytes but
        /// still enables Apply and OK.
        /// </summary>
        private void SingleKeyFunction_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index -1 comes from switchProfile's reset or from a selector with nothing chosen.
            if (((ComboBox)sender).SelectedIndex > -1)
            {
                // The item's Content is the displayed text; ReturnEnglish turns it into the
                // English label the branches below compare with.
                var d = PritaTix.MainPage.Language.ReturnEnglish(
                    ((ComboBoxItem)((ComboBox)sender).Items[((ComboBox)sender).SelectedIndex]).Content.ToString());

                // Comparisons are exact and case-sensitive: "Level up" and "Play/ Pause", with its
                // space, must match the English labels character for character.
                if (d == "Click")
                {
                    // Mouse buttons are type 1 with one bit in byte 25, the same bits ComboBox
                    // case 0 writes.
                    BProfileData[14 + ButtonNum] = 0x1;
                    BProfileData[25 + 4 * ButtonNum] = 1;
                    BProfileData[26 + 4 * ButtonNum] = 0;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                }
                else if (d == "Right Button")
                {
                    BProfileData[14 + ButtonNum] = 0x1;
                    BProfileData[25 + 4 * ButtonNum] = 2;
                    BProfileData[26 + 4 * ButtonNum] = 0;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                }
                else if (d == "Scroll Button")
                {
                    BProfileData[14 + ButtonNum] = 0x1;
                    BProfileData[25 + 4 * ButtonNum] = 4;
                    BProfileData[26 + 4 * ButtonNum] = 0;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                }
                else if (d == "Double Click")
                {
                    // Double Click is type 4 with parameters 1, 2, 0x10, 0x10. switchProfile
                    // recognises it from the type alone.
                    BProfileData[14 + ButtonNum] = 4;
                    BProfileData[25 + 4 * ButtonNum] = 1;
                    BProfileData[26 + 4 * ButtonNum] = 0x2;
                    BProfileData[27 + 4 * ButtonNum] = 0x10;
                    BProfileData[28 + 4 * ButtonNum] = 0x10;
                }
                else if (d == "Backward")
                {
                    // Backward is bit 8 and Forward bit 0x10, matching switchProfile's indexes 4
                    // and 5.
                    BProfileData[14 + ButtonNum] = 0x1;
                    BProfileData[25 + 4 * ButtonNum] = 8;
                    BProfileData[26 + 4 * ButtonNum] = 0;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                }
                else if (d == "Forward")
                {
                    BProfileData[14 + ButtonNum] = 0x1;
                    BProfileData[25 + 4 * ButtonNum] = 0x10;
                    BProfileData[26 + 4 * ButtonNum] = 0;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                }
                else if (d == "Scroll Up")
                {
                    // Scroll Up and Scroll Down share type 0, and parameter 0 or 1 tells them
                    // apart, as switchProfile reads it.
                    BProfileData[14 + ButtonNum] = 0x0;
                    BProfileData[25 + 4 * ButtonNum] = 0;
                    BProfileData[26 + 4 * ButtonNum] = 0;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                }
                else if (d == "Scroll Down")
                {
                    BProfileData[14 + ButtonNum] = 0x0;
                    BProfileData[25 + 4 * ButtonNum] = 1;
                    BProfileData[26 + 4 * ButtonNum] = 0;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                }
                else if (d == "Volume Down")
                {
                    // 234 is 0xEA and 233 is 0xE9, the values switchProfile maps back to Volume
                    // Down and Volume Up.
                    BProfileData[14 + ButtonNum] = 0x3;
                    BProfileData[25 + 4 * ButtonNum] = 234;
                    BProfileData[26 + 4 * ButtonNum] = 0;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                }
                else if (d == "Volume Up")
                {
                    BProfileData[14 + ButtonNum] = 0x3;
                    BProfileData[25 + 4 * ButtonNum] = 233;
                    BProfileData[26 + 4 * ButtonNum] = 0;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                }
                else if (d == "Temporary")
                {
                    // Equal X and Y bytes select the combined slider; different bytes select the
                    // separate X and Y sliders. The type byte is written only at the end of this
                    // branch, so the checks for 16 below still see the stored type rather than the
                    // new one.
                    if (BProfileData[25 + 4 * ButtonNum] == BProfileData[26 + 4 * ButtonNum])
                    {
                        // Combined layout: the single slider, its label and the link toggle are
                        // shown, and the Level button is hidden.
                        Level.Visibility = Visibility.Hidden;
                        SenSlider.Visibility = Visibility.Visible;
                        ENXY.Visibility = Visibility.Visible;
                        LinkB2.Visibility = Visibility.Visible;
                        SenSliderGrid.Visibility = Visibility.Visible;
                        XY.Visibility = Visibility.Visible;

                        // Any SystemException from the slider conversion falls back to 1 for both
                        // axes.
                        try
                        {
                            // Stored type 16 means bytes 25 and 26 are already sensitivity values,
                            // so the slider is loaded from byte 25. Setting SenSlider.Value raises
                            // SenSlider_ValueChanged, which rewrites both bytes from the new
                            // position.
                            if (BProfileData[14 + ButtonNum] == 16)
                                SenSlider.Value =
                                    Functions.A95PathSliderValue(BProfileData[25 + 4 * ButtonNum]);
                            else if (SenSlider.Value == 1)
                            {
                                // SenSlider is already at 1, so assigning 1 would raise no
                                // ValueChanged; the bytes are written directly instead.
                                BProfileData[25 + 4 * ButtonNum] = 1;
                                BProfileData[26 + 4 * ButtonNum] = 1;
                            }
                            else
                                SenSlider.Value =
                                    Functions.A95PathSliderValue(BProfileData[25 + 4 * ButtonNum]);
                        }
                        catch (SystemException)
                        {
                            // A conversion failure leaves both axes at 1 without moving the
                            // slider.
                            BProfileData[25 + 4 * ButtonNum] = 1;
                            BProfileData[26 + 4 * ButtonNum] = 1;
                        }

                        // LinkOFF marks the combined layout for LinkB_MouseLeftButtonUp.
                        LabelSet.BackGround(LinkB2, new Uri("pack://application:,,,/Resources/VENTUSX/LinkOFF.png"),
                            Color1);
                    }
                    else
                    {
                        // Separate layout: the grid with the X and Y sliders is shown, and the
                        // combined slider and its label are hidden.
                        Level.Visibility = Visibility.Hidden;
                        SenSlider.Visibility = Visibility.Hidden;
                        ENXY.Visibility = Visibility.Visible;
                        LinkB2.Visibility = Visibility.Visible;
                        SenSliderGrid.Visibility = Visibility.Visible;
                        XY.Visibility = Visibility.Hidden;

                        // Separate-slider path: only a stored type 16 keeps the existing values.
                        // The X and Y sliders are loaded from bytes 25 and 26, and their
                        // ValueChanged handlers write them back.
                        if (BProfileData[14 + ButtonNum] == 16)
                        {
                            try
                            {
                                // Setting X first raises ValueChanged, which writes only byte 25,
                                // so byte 26 still holds the stored value when Y is read on the
                                // next line.
                                SenSliderX.Value =
                                    Functions.A95PathSliderValue(BProfileData[25 + 4 * ButtonNum]);
                                SenSliderY.Value =
                                    Functions.A95PathSliderValue(BProfileData[26 + 4 * ButtonNum]);
                            }
                            catch (SystemException)
                            {
                                // If either conversion throws, both bytes become 1, even when X
                                // was already set.
                                BProfileData[25 + 4 * ButtonNum] = 1;
                                BProfileData[26 + 4 * ButtonNum] = 1;
                            }
                            // LinkON marks the separate layout.
                            LabelSet.BackGround(LinkB2, new Uri("pack://application:,,,/Resources/VENTUSX/LinkON.png"),
                                Color1);
                        }
                        else
                        {
                            // Reset for a type other than 16. Sliders already at 1 raise no
                            // ValueChanged, which is why bytes 25 and 26 are also set here
                            // directly.
                            SenSlider.Value = 1;
                            // All three sliders go to 1; any that change raise ValueChanged and
                            // rewrite bytes 25 and 26 on their own before the direct writes below.
                            SenSliderX.Value = 1;
                            SenSliderY.Value = 1;

                            BProfileData[25 + 4 * ButtonNum] = 1;
                            BProfileData[26 + 4 * ButtonNum] = 1;

                            // XY shows 100 for slider position 1.
                            XY.Content = SenSlider.Value * 100;
                            // After the reset both bytes are 1, so the combined layout is shown
                            // instead of the separate one.
                            SenSliderGrid.Visibility = Visibility.Hidden;
                            SenSlider.Visibility = Visibility.Visible;

                            LabelSet.BackGround(LinkB2, new Uri("pack://application:,,,/Resources/VENTUSX/LinkOFF.png"),
                                Color1);
                        }
                    }
                    // 0x10 is 16, the Temporary type. It is written after the checks above so
                    // those checks could read the old type.
                    BProfileData[14 + ButtonNum] = 0x10;
                }
                else if (d == "Level up")
                {
                    // Level up, Level down and both Rotate items show the Level button, which
                    // opens LevelSetting.
                    Level.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    ENXY.Visibility = Visibility.Hidden;
                    LinkB2.Visibility = Visibility.Hidden;
                    SenSliderGrid.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;

                    // Level up is type 9 with all four parameters zero.
                    BProfileData[14 + ButtonNum] = 0x9;
                    BProfileData[25 + 4 * ButtonNum] = 0;
                    BProfileData[26 + 4 * ButtonNum] = 0;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                }
                else if (d == "Level down")
                {
                    Level.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    ENXY.Visibility = Visibility.Hidden;
                    LinkB2.Visibility = Visibility.Hidden;
                    SenSliderGrid.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;

                    // Level down is 0xA, one above Level up.
                    BProfileData[14 + ButtonNum] = 0xA;
                    BProfileData[25 + 4 * ButtonNum] = 0;
                    BProfileData[26 + 4 * ButtonNum] = 0;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                }
                else if (d == "On The Fly")
                {
                    // 0x15 is 21, the type for which switchProfile leaves Function unselected.
                    Level.Visibility = Visibility.Hidden;
                    // On The Fly hides every sensitivity control, the Level button included.
                    SenSlider.Visibility = Visibility.Hidden;
                    ENXY.Visibility = Visibility.Hidden;
                    LinkB2.Visibility = Visibility.Hidden;
                    SenSliderGrid.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;

                    BProfileData[14 + ButtonNum] = 0x15;
                    // Byte 25 is 1 for this type; the other three parameters are zero.
                    BProfileData[25 + 4 * ButtonNum] = 0x1;
                    BProfileData[26 + 4 * ButtonNum] = 0;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                }
                else if (d == "Rotate [+]")
                {
                    Level.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    ENXY.Visibility = Visibility.Hidden;
                    LinkB2.Visibility = Visibility.Hidden;
                    SenSliderGrid.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;

                    // Rotate [+] is 0xB and Rotate [-] 0xC, the types switchProfile maps to
                    // SenFunction indexes 3 and 4.
                    BProfileData[14 + ButtonNum] = 0xB;
                    BProfileData[25 + 4 * ButtonNum] = 0;
                    BProfileData[26 + 4 * ButtonNum] = 0;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                }
                else if (d == "Rotate [-]")
                {
                    Level.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    ENXY.Visibility = Visibility.Hidden;
                    LinkB2.Visibility = Visibility.Hidden;
                    SenSliderGrid.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;

                    BProfileData[14 + ButtonNum] = 0xC;
                    BProfileData[25 + 4 * ButtonNum] = 0;
                    BProfileData[26 + 4 * ButtonNum] = 0;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                }
                else if (d == "Web Browser")
                {
                    // Media Player and Web Browser carry a second byte in 26 (1 and 2).
                    // switchProfile needs both bytes to match.
                    BProfileData[14 + ButtonNum] = 0x3;
                    BProfileData[25 + 4 * ButtonNum] = 0x23;
                    BProfileData[26 + 4 * ButtonNum] = 0x2;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                }
                else if (d == "Media Player")
                {
                    BProfileData[14 + ButtonNum] = 0x3;
                    BProfileData[25 + 4 * ButtonNum] = 0x83;
                    BProfileData[26 + 4 * ButtonNum] = 0x1;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                }
                else if (d == "Play/ Pause")
                {
                    BProfileData[14 + ButtonNum] = 0x3;
                    // Play/ Pause writes 0xCD, which switchProfile maps back to index 12.
                    BProfileData[25 + 4 * ButtonNum] = 0xCD;
                    BProfileData[26 + 4 * ButtonNum] = 0;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                }
                else if (d == "Next Track")
                {
                    BProfileData[14 + ButtonNum] = 0x3;
                    // Next Track is 0xB5 and Prev Track 0xB6, as switchProfile expects with byte
                    // 26 = 0.
                    BProfileData[25 + 4 * ButtonNum] = 0xB5;
                    BProfileData[26 + 4 * ButtonNum] = 0;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                }
                else if (d == "Prev Track")
                {
                    BProfileData[14 + ButtonNum] = 0x3;
                    BProfileData[25 + 4 * ButtonNum] = 0xB6;
                    BProfileData[26 + 4 * ButtonNum] = 0;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                }
                else if (d == "Right Arrow")
                {
                    // Keyboard entries put modifier bits in byte 25, as in WndProc (1 L-Ctrl, 4
                    // L-Alt, 8 L-Win), and the key code in byte 26. Home is 4 with 0x4A, Copy 1
                    // with 6, Paste 1 with 25, Alt-Tab 4 with 0x2B and Show Desktop 8 with 7.
                    BProfileData[14 + ButtonNum] = 0x2;
                    BProfileData[25 + 4 * ButtonNum] = 0;
                    BProfileData[26 + 4 * ButtonNum] = 0x4F;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                }
                else if (d == "Left Arrow")
                {
                    BProfileData[14 + ButtonNum] = 0x2;
                    BProfileData[25 + 4 * ButtonNum] = 0;
                    // Left Arrow 0x50, Down Arrow 0x51 and Up Arrow 0x52 each go with no modifier.
                    BProfileData[26 + 4 * ButtonNum] = 0x50;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                }
                else if (d == "Down Arrow")
                {
                    BProfileData[14 + ButtonNum] = 0x2;
                    BProfileData[25 + 4 * ButtonNum] = 0;
                    BProfileData[26 + 4 * ButtonNum] = 0x51;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                }
                else if (d == "Up Arrow")
                {
                    BProfileData[14 + ButtonNum] = 0x2;
                    BProfileData[25 + 4 * ButtonNum] = 0;
                    BProfileData[26 + 4 * ButtonNum] = 0x52;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                }
                else if (d == "Web Browser Home")
                {
                    BProfileData[14 + ButtonNum] = 0x2;
                    // Web Browser Home pairs modifier 4 with key 0x4A; switchProfile needs both to
                    // select it again.
                    BProfileData[25 + 4 * ButtonNum] = 0x04;
                    BProfileData[26 + 4 * ButtonNum] = 0x4A;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                }
                else if (d == "Web Browser refresh")
                {
                    BProfileData[14 + ButtonNum] = 0x2;
                    BProfileData[25 + 4 * ButtonNum] = 0;
                    // Web Browser refresh is key 0x3E with no modifier, so switchProfile matches
                    // it on byte 26 alone.
                    BProfileData[26 + 4 * ButtonNum] = 0x3E;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                }
                else if (d == "Copy")
                {
                    BProfileData[14 + ButtonNum] = 0x2;
                    BProfileData[25 + 4 * ButtonNum] = 1;
                    BProfileData[26 + 4 * ButtonNum] = 6;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                    // AL1 is cleared for Copy, Paste, Alt-Tab and Show Desktop. The arrow, Home
                    // and refresh entries leave it as it was.
                    AL1.Text = "";
                }
                else if (d == "Paste")
                {
                    BProfileData[14 + ButtonNum] = 0x2;
                    BProfileData[25 + 4 * ButtonNum] = 1;
                    BProfileData[26 + 4 * ButtonNum] = 25;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                    AL1.Text = "";
                }
                else if (d == "Alt-Tab")
                {
                    BProfileData[14 + ButtonNum] = 0x2;
                    BProfileData[25 + 4 * ButtonNum] = 0x04;
                    BProfileData[26 + 4 * ButtonNum] = 0x2B;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                    AL1.Text = "";
                }
                else if (d == "Show Desktop")
                {
                    BProfileData[14 + ButtonNum] = 0x2;
                    BProfileData[25 + 4 * ButtonNum] = 0x8;
                    BProfileData[26 + 4 * ButtonNum] = 0x07;
                    BProfileData[27 + 4 * ButtonNum] = 0;
                    BProfileData[28 + 4 * ButtonNum] = 0;
                    AL1.Text = "";
                }
            }

            // Apply and OK are enabled for every call, including labels that match no branch and
            // leave the bytes unchanged.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        /// <summary>
        /// Same as ApplyB_MouseDown, for the launch and level labels: the press is marked handled
        /// before it reaches the window's drag handler.
        /// </summary>
        private void Level_Copy_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        #endregion

        #region LaunchAction

        /// <summary>
        /// Hover image for the launch label, paired with Level_Copy_MouseLeave.
        /// </summary>
        private void Level_Copy_MouseEnter(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label)sender,
                new Uri("pack://application:,,,/Resources/VENTUSX/KeyAssLaunchON.png"), Color1);
        }

        private void Level_Copy_MouseLeave(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label)sender,
                new Uri("pack://application:,,,/Resources/VENTUSX/KeyAssLaunchOFF.png"), Color1);
        }

        /// <summary>
        /// Lets the user pick a program link and stores its path (element 0) and name (element 1)
        /// under the BLACK V2 subkey, using the Profile{p}Button{n}App naming. Only the registry
        /// changes here; ComboBox case 4 has already set the type byte to 15.
        /// </summary>
        private void Level_Copy_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Element 0 of the result is stored as the App value and element 1 as the AppName
            // value below.
            var LinkFile = WinFormControls.SelectLinkFile(false);

            //Set Regedit
            var RegKey = Microsoft.Win32.Registry.CurrentUser;
            RegKey = RegKey.OpenSubKey("Software", true);
            // The same open-then-create chain as in Cancel, ending at the BLACK V2 subkey.
            RegKey = RegKey.CreateSubKey("PelbeRex");

            //Setting to Application
            RegKey = Microsoft.Win32.Registry.CurrentUser;
            RegKey = RegKey.OpenSubKey("Software", true);
            RegKey = RegKey.OpenSubKey("PelbeRex", true);
            RegKey = RegKey.CreateSubKey("GAMING MOUSE");

            RegKey = Microsoft.Win32.Registry.CurrentUser;
            RegKey = RegKey.OpenSubKey("Software", true);
            RegKey = RegKey.OpenSubKey("PelbeRex", true);
            RegKey = RegKey.OpenSubKey("GAMING MOUSE", true);
            RegKey = RegKey.CreateSubKey("BLACK V2");

            RegKey = Microsoft.Win32.Registry.CurrentUser;
            RegKey = RegKey.OpenSubKey("Software", true);
            RegKey = RegKey.OpenSubKey("PelbeRex", true);
            RegKey = RegKey.OpenSubKey("GAMING MOUSE", true);
            RegKey = RegKey.OpenSubKey("BLACK V2", true);

            // Unlike the profile bytes, this takes effect at once; Apply and OK do not write the
            // launch values.
            RegKey.SetValue("Profile" + Define.NowProfile + "Button" + ButtonNum + "App", LinkFile[0]);
            RegKey.SetValue("Profile" + Define.NowProfile + "Button" + ButtonNum + "AppName", LinkFile[1]);

            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        #endregion

        #region LevelAction

        /// <summary>
        /// Opens LevelSetting with the Apply baseline. If it returns true, both copies are reloaded
        /// from EEPROM.EEPROMAddress.ProfileData, dropping unapplied edits. In every case initData
        /// then rebuilds the controls, and the baseline is kept, since LevelSetting's Cancel
        /// leaves the device alone. The LevelSet field keeps the closed window for
        /// Window_Closing and Window_Activated.
        /// </summary>
        private void Level_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // LevelSetting receives the baseline array itself, not a copy made here.
            LevelSet = new LevelSetting(BProfileRawData);
            // With Owner set, the dialog stays in front of this window.
            LevelSet.Owner = this;
            // ShowDialog blocks until LevelSetting closes.
            LevelSet.ShowDialog();

            // DialogResult is read with .Value, so it must hold true or false once the dialog has
            // closed.
            if (LevelSet.DialogResult.Value)
                for (var X = 0; BProfileData.Length > X; X++)
                {
                    // The new values come from ProfileData, not from LevelSetting directly.
                    BProfileRawData[X] = EEPROM.EEPROMAddress.ProfileData[X];

                    BProfileData[X] = EEPROM.EEPROMAddress.ProfileData[X];
                }

            // RawData holds the baseline array; initData allocates two new arrays, so restoring
            // the reference afterwards keeps the baseline as it was. After a false result with
            // pending edits, the working copy keeps the edits and still differs from the baseline,
            // so Apply will send them.
            var RawData = BProfileRawData;
            // initData reruns switchProfile, so every selector handler runs again on the current
            // working copy.
            initData(BProfileData);
            BProfileRawData = RawData;
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        #endregion

        #region MacroAction

        /// <summary>
        /// Stores the repeat code in MacroData[0] and the count in MacroData[1]: Once is 5/0,
        /// Repeat Count 12/count, Repeat While Pressed 7/0 and Toggle 4/0. WriteMacro sends byte 0
        /// to the highest address of the button's slot.
        /// </summary>
        private void MRepeat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Enabled first for every index; case -1 below turns them off again.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
            switch (MRepeat.SelectedIndex)
            {
                case 0:
                    MacroData[0] = 5;
                    MacroData[1] = 0;
                    break;
                case 1:
                    // The count dialog opens only while this window is active, so a programmatic
                    // selection during construction does not open it.
                    if (IsActive)
                    {
                        // A new MacroCount is created for every Repeat Count choice.
                        MacroWindow = new MacroCount();
                        // ShowDialog blocks until the count dialog closes.
                        MacroWindow.ShowDialog();

                        // Example: a true result with Define.RepeatCount = 3 gives MacroData[0] =
                        // 12 and MacroData[1] = 3. A false result selects index 0, which re-enters
                        // this handler and sets 5 and 0.
                        if (MacroWindow.DialogResult.Value)
                        {
                            MacroData[1] = Define.RepeatCount;
                            MacroData[0] = 12;
                        }
                        else
                            MRepeat.SelectedIndex = 0;
                        break;
                    }
                    break;
                case 2:
                    // Repeat While Pressed, repeat code 7.
                    MacroData[1] = 0;
                    MacroData[0] = 7;
                    break;
                case 3:
                    // Toggle, repeat code 4.
                    MacroData[0] = 4;
                    MacroData[1] = 0;
                    break;
                // Index -1, which MAssign_SelectionChanged sets after loading a file, disables
                // Apply and OK until a mode is picked.
                case -1:
                    // Disabled because WriteMacro needs a repeat mode before it writes anything.
                    ApplyB.IsEnabled = false;
                    OKB.IsEnabled = false;
                    break;
            }
        }

        /// <summary>
        /// Loads the chosen macro file into MacroData, replacing the array. The path is MacroFolder
        /// + the item's ToolTip + ".mac", so ToolTip must equal the file's relative name.
        /// File.ReadAllBytes throws if the file is missing or cannot be read.
        /// </summary>
        private void MAssign_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index -1, raised when ListMacro clears the list, loads nothing.
            if (MAssign.SelectedIndex > -1)
            {
                var MacroFileName = new ComboBoxItem();

                // Example: a file Games\Jump.mac below MacroFolder is listed with ToolTip
                // Games\Jump, and the path is rebuilt as MacroFolder + Games\Jump + .mac.
                // MacroData takes the file's length, and WriteMacro copies all of it.
                MacroData = File.ReadAllBytes(MacroFolder + (string)((ComboBoxItem)MAssign.Items[MAssign.SelectedIndex]).ToolTip + ".mac");

                // MRepeat becomes usable only once a file has been loaded.
                MRepeat.IsEnabled = true;
                // Resetting to -1 leaves MacroData[0] and [1] holding the file's own bytes until a
                // repeat mode is chosen.
                MRepeat.SelectedIndex = -1;
            }
        }

        #endregion

        /// <summary>
        /// The assigned key comes from raw input in WndProc. Marking KeyDown handled keeps the key
        /// press from acting on the read-only box.
        /// </summary>
        private void AL1_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }
    }
}
